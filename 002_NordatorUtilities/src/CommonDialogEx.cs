/*
 * Shows a CommonDialog after arming DialogTimeoutHelper with a timeout in milliseconds, and
 * converts the standard DialogResult into DialogResultEx. A null dialog returns
 * DialogResultEx.None without showing anything.
 */
using System.Windows.Forms;

namespace Nordator.Utilities
{
    public class CommonDialogEx
    {
        /// <summary>
        /// Muestra el diálogo de tipo <c>CommonDialog</c> con los parámetros indicados y configura el timeout
        /// </summary>
        /// <param name="dlg">Diálogo a mostrar (puede ser null)</param>
        /// <param name="iTimeout">Milisegundos que dura el timeout</param>
        public static DialogResultEx ShowDialog(CommonDialog dlg, int iTimeout)
        {
            return ShowDialog(null, dlg, iTimeout);
        }

        /// <summary>
        /// Muestra el diálogo de tipo <c>CommonDialog</c> con los parámetros indicados y configura el timeout
        /// </summary>
        /// <param name="owner">Parent window</param>
        /// <param name="dlg">Diálogo a mostrar (puede ser null)</param>
        /// <param name="iTimeout">Milisegundos que dura el timeout</param>
        public static DialogResultEx ShowDialog(IWin32Window owner, CommonDialog dlg, int iTimeout)
        {
            if (dlg == null)
                return DialogResultEx.None;

            // Setup runs before ShowDialog because ShowDialog blocks until the dialog closes.
            // Setup is given null, not owner.
            DialogTimeoutHelper.Setup(null, iTimeout);
            return DialogTimeoutHelper.ConvertDialogResult(dlg.ShowDialog(owner));
        }
    }
}
