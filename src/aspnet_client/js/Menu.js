// Menu.js: the client side of the Menu control. Menu.xsl calls menuItemClick(anchor) when an
// enabled item is clicked; the anchor's data- attributes hold the item's elements and the g*
// variables come from Menu.Render.
function menuItemClick(a)
{
	function item(name) { return a.getAttribute('data-' + name) || ''; }
	var name = item('name');
	var custom = item('custom') || gCustomOnClick;
	if (custom && window[custom](name) === false)
		return false;
	var target = item('target');
	if ((item('post') || gTriggerPostBack) == 'true' || target == 'PostBack')
	{
		// The form that Menu.RaisePostBackEvent reads: iMenuID, nextMenu, then the extra arguments.
		var arg = 'iMenuID=' + gCurrentMenu + '&nextMenu=' + name;
		if (item('params'))
			arg += '&' + window[item('params')]();
		__doPostBack(gMenuControlID, arg);
	}
	else if (target == 'Window')
	{
		var style = item('style');
		window.open(item('link'), item('frame') || '_blank', style ? window[style]() : '');
	}
	else if (target == 'Frames')
	{
		var frame = document.createElement('iframe');
		frame.src = item('link');
		frame.name = item('frame');
		var holder = document.getElementById(item('holder') || gFrameDivHolder);
		holder.innerHTML = '';
		holder.appendChild(frame);
	}
	else
		location.href = item('link');
	return false;
}
