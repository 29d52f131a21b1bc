/*
 * Keeps one GlobalVariables for the whole process, made on the first read of Instance.
 */
using System;

namespace eOffice.Droid
{
    public class GlobalVariables
    {
        private static readonly Lazy<GlobalVariables> instance = new Lazy<GlobalVariables>(() => new GlobalVariables());

        public static GlobalVariables Instance => instance.Value;
    }
}
