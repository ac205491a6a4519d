// TextScript.js: regInput, called by the handlers that TextScript writes into a text box's
// onkeypress, onpaste and ondrop. It returns whether the field's value, with text in place of the
// current selection, matches pattern, so input that would break the pattern is refused.
function regInput(field, pattern, text)
{
	var value = field.value.substring(0, field.selectionStart) + text + field.value.substring(field.selectionEnd);
	return pattern.test(value);
}
