/*
 * Pairs an assembly name with a dictionary name, both settable strings.
 */
using System;
using System.Collections.Generic;

namespace FenraNo.Manager
{
    internal class StringDictionary
    {
        public String Assembly { get; set; }
        public String Dictionary { get; set; }
    }
}
