/* Stand-in for the DHTML menu library (contextmenu.js) that ContextMenu writes its script for,
   written from that script: mm_style, menuname, aI and drawMenus only. A right click on the page
   opens the menu named contextMenu at the pointer; an item with showmenu opens the menu of that
   name beside it while the pointer is on it; an item with url goes there when clicked; a click
   elsewhere closes the menus. */
var _menus = [], _openMenus = [];

function mm_style()
{
	// Every property that the control's with-block sets, so that none of them leaks as a global.
	var names = ['bordercolor', 'borderstyle', 'borderwidth', 'fontfamily', 'fontsize', 'fontstyle',
		'headerbgcolor', 'headerborder', 'headercolor', 'offbgcolor', 'offcolor', 'onbgcolor', 'onborder',
		'oncolor', 'outfilter', 'overfilter', 'padding', 'pagebgcolor', 'pageborder', 'pageimage',
		'separatorcolor', 'subimage'];
	for (var i = 0; i < names.length; i++)
		this[names[i]] = '';
}

function menuname(name)
{
	this.name = name;
	this.items = [];
	this.margin = this.style = this.top = this.itemwidth = this.overflow = '';
	_menus.push(this);
}

// aI("k=v;k=v;") adds an item to the menu defined last.
function aI(properties)
{
	var item = {}, pairs = properties.split(';');
	for (var i = 0; i < pairs.length; i++)
	{
		var at = pairs[i].indexOf('=');
		if (at > 0)
			item[pairs[i].substring(0, at)] = pairs[i].substring(at + 1);
	}
	_menus[_menus.length - 1].items.push(item);
}

function _closeMenus(level)
{
	while (_openMenus.length > level)
		_openMenus.pop().style.display = 'none';
}

function _openMenu(name, x, y)
{
	for (var i = 0; i < _menus.length; i++)
		if (_menus[i].name == name)
		{
			var div = _menus[i].div;
			div.style.left = x + 'px';
			div.style.top = y + 'px';
			div.style.display = 'block';
			_openMenus.push(div);
		}
}

function _drawItem(menu, item)
{
	var style = menu.style, row = document.createElement('div');
	if (item.separatorsize)
		row.style.borderTop = item.separatorsize + 'px solid ' + style.separatorcolor;
	if (!item.text && !item.image)
		return row;
	row.style.padding = style.padding + 'px';
	row.style.cursor = 'pointer';
	if (item.image)
	{
		var image = document.createElement('img');
		image.src = item.image;
		row.appendChild(image);
	}
	row.appendChild(document.createTextNode((item.text || '') + (item.showmenu ? ' \u25b8' : '')));
	row.onmouseover = function ()
	{
		row.style.background = style.onbgcolor;
		_closeMenus(_openMenus.indexOf(menu.div) + 1);
		if (item.showmenu)
		{
			var box = row.getBoundingClientRect();
			_openMenu(item.showmenu, box.right + window.scrollX + _subOffsetLeft, box.top + window.scrollY + _subOffsetTop);
		}
	};
	row.onmouseout = function () { row.style.background = ''; };
	if (item.url)
		row.onclick = function () { location.href = item.url; };
	return row;
}

function drawMenus()
{
	for (var m = 0; m < _menus.length; m++)
	{
		var menu = _menus[m], style = menu.style, div = document.createElement('div');
		div.style.cssText = 'position: absolute; display: none; z-index: 1000; white-space: nowrap';
		div.style.border = style.borderwidth + 'px ' + style.borderstyle + ' ' + style.bordercolor;
		div.style.background = style.offbgcolor;
		div.style.color = style.offcolor;
		div.style.fontFamily = style.fontfamily;
		div.style.fontSize = style.fontsize;
		div.style.padding = menu.margin + 'px';
		if (menu.itemwidth)
			div.style.width = menu.itemwidth + 'px';
		for (var i = 0; i < menu.items.length; i++)
			div.appendChild(_drawItem(menu, menu.items[i]));
		document.body.appendChild(div);
		menu.div = div;
	}
	document.oncontextmenu = function (e)
	{
		_closeMenus(0);
		_openMenu('contextMenu', e.pageX, e.pageY);
		return false;
	};
	document.onclick = function () { _closeMenus(0); };
}
