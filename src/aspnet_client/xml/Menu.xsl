<?xml version="1.0" encoding="utf-8"?>
<!-- Menu.xsl: turns a Menubar document into the Menu control's HTML; a click on an enabled item
     calls menuItemClick in Menu.js, which reads the item's elements from the data- attributes. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:output method="html" omit-xml-declaration="yes" />

	<xsl:template match="Menubar">
		<ul class="menubar">
			<xsl:apply-templates select="Menu[not(visible = 'false')]" />
		</ul>
	</xsl:template>

	<xsl:template match="Menu">
		<li>
			<xsl:copy-of select="@*" />
			<a title="{toolTip}" data-name="{name}" data-post="{triggerPostBack}" data-link="{link}"
				data-target="{clientOpenTargetType}" data-frame="{clientTargetFrameName}"
				data-style="{clientWindowGetStyleFuncName}" data-holder="{clientFramesDivHolderName}"
				data-params="{clientParamsGetFunction}" data-custom="{customOnClick}">
				<xsl:choose>
					<xsl:when test="disabled = 'true'">
						<xsl:attribute name="class">disabled</xsl:attribute>
					</xsl:when>
					<xsl:otherwise>
						<xsl:attribute name="href">#</xsl:attribute>
						<xsl:attribute name="onclick">return menuItemClick(this)</xsl:attribute>
					</xsl:otherwise>
				</xsl:choose>
				<xsl:value-of select="caption" />
			</a>
			<xsl:if test="Menu[not(visible = 'false')]">
				<ul>
					<xsl:apply-templates select="Menu[not(visible = 'false')]" />
				</ul>
			</xsl:if>
		</li>
	</xsl:template>
</xsl:stylesheet>
