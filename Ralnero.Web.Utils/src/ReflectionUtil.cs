/*
 * Scans every type in an assembly and returns, as a string array, the full names of those types
 * that carry exactly one non-inherited instance of the given attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace Ralnero.Web.Utils
{
    public class ReflectionUtil
    {
        /// <summary>
        /// 获取指定程序集中包含特定自定义属性的类型
        /// </summary>
        /// <param name="assembly">程序集</param>
        /// <param name="attribute">特定自定义属性</param>
        public static string[] GetSpecificTypes(Assembly assembly, Type attribute)
        {
            List<string> result = new List<string>();
            foreach (Type type in assembly.GetTypes())
            {
                // The count must be exactly one, so a type with the attribute applied several
                // times is skipped. Passing false ignores attributes declared only on base
                // classes.
                if (type.GetCustomAttributes(attribute,false).Length == 1)
                {
                    result.Add(type.FullName);
                }
            }

            return result.ToArray();
        }
    }
}
