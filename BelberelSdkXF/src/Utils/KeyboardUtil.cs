/*
 * Maps an authentication field's data type to the Xamarin.Forms keyboard used for input: email for
 * Email, numeric for Pin, and text for Plain.
 */
using Dordenor.Go.Contracts.Configurations;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Belberel.Sdk.XF.Utils
{
    public static class KeyboardUtil
    {
        /// <summary>
        /// Only Email, Pin and Plain are mapped; the table is built once and shared.
        /// </summary>
        private static Dictionary<AuthenticationConfig.DataType, Keyboard> keyboardStyle = new Dictionary<AuthenticationConfig.DataType, Keyboard>
        {
            {AuthenticationConfig.DataType.Email,  Keyboard.Email },
            {AuthenticationConfig.DataType.Pin,  Keyboard.Numeric },
            {AuthenticationConfig.DataType.Plain,  Keyboard.Text },
        };
        /// <summary>
        /// Used to get keyboard by data type.
        /// </summary>
        /// <param name="setting">Data type setting</param>
        /// <returns>Keyboard style</returns>
        public static Keyboard GetKeyboardStyle(AuthenticationConfig.DataType setting)
        {          
            // Indexer lookup, so a data type missing from the table throws KeyNotFoundException
            // rather than falling back to a default.
            return keyboardStyle[setting];
        }
    }
}
