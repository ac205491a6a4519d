/* Stand-in for the Highslide JS library's core script (highslide.js), written from what
   HighSlideHyperLink calls: hs.expand(anchor, options) shows the image that the anchor links to,
   enlarged in an overlay, with a copy of the element named by options.captionId under it.
   A click on the overlay closes it. */
var hs = {
	show: function (content) {
		var overlay = document.createElement('div');
		overlay.className = 'highslide-overlay';
		overlay.onclick = function () { document.body.removeChild(overlay); };
		content.className = 'highslide-box';
		overlay.appendChild(content);
		document.body.appendChild(overlay);
		return false;
	},
	copy: function (id) {
		var element = document.getElementById(id).cloneNode(true);
		element.removeAttribute('id');
		element.className = '';
		return element;
	},
	expand: function (anchor, options) {
		var box = document.createElement('div');
		var image = document.createElement('img');
		image.src = anchor.href;
		box.appendChild(image);
		if (options && options.captionId)
			box.appendChild(hs.copy(options.captionId));
		return hs.show(box);
	}
};
