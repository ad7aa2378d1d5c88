/*
 * Copies every public value-type and string property of one object onto the same-named property of
 * another by reflection, leaving reference-typed properties such as associations untouched.
 */
using System;
using System.Reflection;

namespace GARVIDEX.GARVIRA.Data.Manager
{
   internal class Common
    {

        internal static void SetEntity<T>(T entity, T data) where T : class
        {

            PropertyInfo[] properties = data.GetType().GetProperties();
            foreach (PropertyInfo info in properties)
            {
                if (!(info.PropertyType.IsValueType || info.PropertyType == typeof(string)))
                    continue;

                PropertyInfo property = entity.GetType().GetProperty(info.Name);

                property.SetValue(entity, info.GetValue(data, null), null);
            }
        }

    }
}
