/*
 * Provides a serializable exception that carries an optional message and adds no behaviour of its
 * own.
 */
using System;

namespace Nordator.Utilities.SystemManagement
{
    [Serializable]
    class PrivilegeException : Exception
    {
        public PrivilegeException()
            :base()
        {
        }

        public PrivilegeException(string message)
            : base(message)
        {
        }
    }
}
