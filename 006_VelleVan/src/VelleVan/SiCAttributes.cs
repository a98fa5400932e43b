/*
 * Declares two read-only metadata attributes for Lua exposure: one for methods, holding a function
 * name and help text, and one for classes or structs, holding a namespace. Values are fixed at
 * construction and exposed only through getters.
 */
using System;

namespace VelleVan
{
    [AttributeUsage(AttributeTargets.Method)]
    public class SiCLuaFunctionAttribute : Attribute
    {
        private string function;
        private string help;

        public SiCLuaFunctionAttribute(string function, string help)
        {
            this.function = function;
            this.help = help;
        }

        public string Function
        {
            get
            {
                return function;
            }
        }

        public string Help
        {
            get
            {
                return help;
            }
        }
    }

    /// <summary>
    /// AllowMultiple is not set, so by default a type can carry this attribute only once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class SiCLuaAutoRegisterAttribute : Attribute
    {
        private string nameSpace;

        public SiCLuaAutoRegisterAttribute(string nameSpace)
        {
            this.nameSpace = nameSpace;
        }

        public string NameSpace
        {
            get
            {
                return nameSpace;
            }
        }
    }
}
