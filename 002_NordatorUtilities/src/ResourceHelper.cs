/*
 * Reads resources embedded in the assembly of a given type. The first two methods look up .resx
 * entries through a ResourceManager built from the type. The key is composed from the type's
 * namespace, a resource file name and an entry name, and any failure returns null. The other two
 * methods work on raw manifest resources: one lists their names and the other opens one as a
 * stream, named by namespace plus file name.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.IO;
namespace Nordator.Utilities
{
    public class ResourceHelper
    {
        /// <summary>
        /// Retrieves a resource object
        /// </summary>
        /// <param name="myType">The base class from which the resource is retrieved</param>
        /// <param name="resName">the resourceName in format resources.resname</param>
        /// <returns></returns>
        public static object GetResourceObject(Type myType, string resourceFile, string resName)
        {


            try
            {
                // ResourceManager(Type) uses the type's full name as the base name and looks in
                // the type's assembly, so the type must correspond to the resource set being read.
                var t = new ResourceManager(myType);
                var fullname = myType.Namespace + "." + resourceFile + "." + resName;
                // A missing key gives null from GetObject, and a missing resource set throws,
                // which the catch also turns into null. A null result therefore does not tell the
                // two cases apart.
                return t.GetObject(fullname);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Retrieves a resource string
        /// </summary>
        /// <param name="myType">The base class from which the resource is retrieved</param>
        /// <param name="key">the resourceName in format resources.resname</param>
        /// <returns></returns>
        public static string GetResourceString(Type myType,
                                               string resourceFile, string key)
        {
            try
            {
                var t = new ResourceManager(myType);
                var fullname = myType.Namespace + "." + resourceFile;
                // GetString throws when the entry exists but is not a string, and that case also
                // ends in null.
                return t.GetString(fullname + "." + key);
            }
            catch
            {
                return null;
            }
        }
        
        public static string[] GetResourceNames(Type myType)
        {

            var assembly = Assembly.GetAssembly(myType);
            // Returns the names of every manifest resource in the type's assembly, not only those
            // under the type's namespace.
            return assembly.GetManifestResourceNames();

        }

        public static Stream GetResourceFile(Type myType, string filename, bool bIgnoreFileNotFound = true)
        {
            var assembly = Assembly.GetAssembly(myType);
            // The manifest name is the namespace plus the file name; for example, "Sample.Ns" with
            // "logo.png" gives "Sample.Ns.logo.png". The name must match exactly.
            var resname = myType.Namespace + "." + filename;
            var resStr = assembly.GetManifestResourceStream(resname );

            // GetManifestResourceStream returns null when no resource has that name. With the
            // default bIgnoreFileNotFound of true, that null goes back to the caller; otherwise a
            // FileNotFoundException is thrown. The caller owns any returned stream and must
            // dispose it.
            if(resStr == null && !bIgnoreFileNotFound)
                throw new FileNotFoundException("Resource file not found!\r\n" + resname);
                

            return resStr;
        }
    }
}
