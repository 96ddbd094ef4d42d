/*
 * Image cell whose new-row placeholder shows a blank one-pixel bitmap rather than an image; that
 * bitmap is shared by every cell through a static field.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Nordator.Utilities.UI.GridView
{
    public class DataGridViewNullableImageCell : DataGridViewImageCell
    {
        private static Bitmap emptyBitmap = new Bitmap(1, 1);
        
        public DataGridViewNullableImageCell()
            : base()
        {
        }

        public override object DefaultNewRowValue
        {
            get
            {
                return emptyBitmap;
            }
        }
    }
}
