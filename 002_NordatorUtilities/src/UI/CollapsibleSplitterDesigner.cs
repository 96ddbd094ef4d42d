/*
 * Hides the BorderStyle and Cursor properties from the designer's property list for the control it
 * is attached to.
 */
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Nordator.Utilities.UI
{
	public class CollapsibleSplitterDesigner : ControlDesigner
	{
		public CollapsibleSplitterDesigner()
		{
		}
		protected override void PreFilterProperties(IDictionary properties)
		{
		    properties.Remove("BorderStyle");
		    properties.Remove("Cursor");
		}
	}
}
