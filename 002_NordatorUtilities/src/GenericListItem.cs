/*
 * Pairs a value of any type with display text for list controls: a ComboBox shows each item
 * through ToString, which returns the description, while code works with Value. The static helpers
 * search a ComboBox by value, assuming every item in it is a GenericListItem of the same T, and
 * select the match.
 */
using System.Windows.Forms;

namespace Nordator.Utilities
{
    /// <summary>
    /// Clase utilizada para mostrar elementos que tengan un valor y una descripción en listas
    /// </summary>
    /// <typeparam name="T">Tipo del valor del objeto (por generalidad)</typeparam>
    public class GenericListItem<T>
    {
        private T val;
        private string description = "";

        /// <summary>Crea un objeto GenericListItemm a partir de un valor y una descripción</summary>
        /// <param name="_value">Valor llave del elemento</param>
        /// <param name="_description">Descripción amigable del elemento</param>
        public GenericListItem(T _value, string _description)
        {
            this.val = _value;
            this.description = _description;
        }

        /// <summary>Valor llave del elemento</summary>
        public T Value
        {
            set { this.val = value; }
            get { return this.val; }
        }

        /// <summary>Descripción amigable del elemento</summary>
        public string Description
        {
            set { this.description = value; }
            get { return this.description; }
        }

        /// <summary>Retorna el valor de Description</summary>
        /// <returns>La descripción del item</returns>
        public override string ToString()
        {
            // A ComboBox with no DisplayMember draws items through ToString, so this is the text
            // the user sees.
            return this.description;
        }

        /// <summary>Función para buscar un elemento en el combobox con un valor determinado</summary>
        /// <param name="cmb">Combobox sobre el que se ejecuta la función.</param>
        /// <param name="itemValue">Valor a buscar dentro del combobox.</param>
        /// <returns>El indice del item encontrado o -1 si no se encontró.</returns>
        public static int FindItem(ComboBox cmb, T itemValue)
        {
            for (int i = 0; i < cmb.Items.Count; i++)
            {
                // Returns the first item whose Value Equals itemValue; an item of another type
                // throws InvalidCastException, and an item whose Value is null throws
                // NullReferenceException.
                if (((GenericListItem<T>)cmb.Items[i]).Value.Equals(itemValue))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>Función para seleccionar dentro del comboBox el elemento cuyo valor sea igual a itemValue</summary>
        /// <param name="cmb">Combobox sobre el que se ejecuta la función.</param>
        /// <param name="itemValue">Valor a buscar dentro del combobox.</param>
        public static void SelectByValue(ComboBox cmb, T itemValue)
        {
            // When nothing matches, FindItem returns -1, and setting SelectedIndex to -1 clears
            // the selection.
            cmb.SelectedIndex = FindItem(cmb, itemValue);
        }
    }
}
