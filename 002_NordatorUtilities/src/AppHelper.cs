/*
 * Bundles an application name with two application-wide callbacks, one for handling exceptions and
 * one for validating a user. All three are set once in the constructor and are read-only
 * afterwards.
 */
using System;

namespace Nordator.Utilities
{
    /// <summary>
    /// Encapsulates general application utilities
    /// </summary>
    public class AppHelper
    {
        public delegate void HandleErrorDelegate(Exception e);
        public delegate void ValidateUserCallBackDelegate(bool validated, object userState);
        /// <summary>
        /// The validation result comes back through the ValidationCallback argument rather than a
        /// return value, with userState passed along to it.
        /// </summary>
        public delegate void ValidateUserDelegate(IMedico medico, object userState, ValidateUserCallBackDelegate ValidationCallback);
        public AppHelper(string appName, HandleErrorDelegate handleError, ValidateUserDelegate validateUser)
        {
            this.AppName = appName;
            this.HandleError = handleError;
            this.ValidateUser = validateUser;

        }

        public string AppName { get; private set; }

        // this is application level delegate on how to validate the user
        public ValidateUserDelegate ValidateUser { get; private set; }

        // this is application level delegate on how to handle exceptions
        public HandleErrorDelegate HandleError { get; private set; }
        
    }
}
