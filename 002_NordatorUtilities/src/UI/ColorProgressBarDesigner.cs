/*
 * Hides the BackColor, BackgroundImage, ForeColor and Text properties, which ColorProgressBar never
 * draws, from the designer's property list for the control it is attached to.
 */
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Nordator.Utilities.UI
{
	public class ColorProgressBarDesigner : ControlDesigner
	{
		public ColorProgressBarDesigner()
		{
		}
		protected override void PreFilterProperties(IDictionary properties)
		{
		    properties.Remove("BackColor");
		    properties.Remove("BackgroundImage");
		    properties.Remove("ForeColor");
		    properties.Remove("Text");
		}
	}
}
