/*
 * Marks two of three classes with a class-only attribute and prints what
 * ReflectionUtil.GetSpecificTypes finds in this assembly.
 */
using System;
using Ralnero.Web.Utils;

namespace Examples
{
    [AttributeUsage(AttributeTargets.Class)]
    class ServiceAttribute : Attribute { }

    [Service] class OrderService { }
    [Service] class StockService { }
    class Helper { }

    static class ReflectionUtilExample
    {
        public static void Run()
        {
            // It prints full type names, so OrderService and StockService appear with their
            // namespace and Helper does not.
            foreach (string type in ReflectionUtil.GetSpecificTypes(typeof(ReflectionUtilExample).Assembly, typeof(ServiceAttribute)))
                Console.WriteLine(type);
        }
    }
}
