/* Stand-in for the Highslide JS library's html add-on (highslide-html.js), written from what
   HighSlideHyperLink calls: hs.htmlExpand(anchor, options) shows a copy of the element named by
   options.contentId in the overlay of highslide.js. */
hs.htmlExpand = function (anchor, options) {
	var box = document.createElement('div');
	box.appendChild(hs.copy(options.contentId));
	return hs.show(box);
};
