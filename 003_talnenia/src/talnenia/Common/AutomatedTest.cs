/*
 * Defines three plain data holders with settable public properties and empty parameterless
 * constructors: a named item with a target string, a named view wrapping any object, and a test
 * case naming a command, its parameters, target and enabled flag; none of them holds logic.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using talnenia.Common;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace talnenia.Common
{
    public class AutomatedItem
    {
        public string Name { get; set; }
        public string Target { get; set; }

        public AutomatedItem()
        {

        }
    }

    public class AutomatedView
    {
        /// <summary>
        /// Typed as object, so any value fits here and readers must cast it back.
        /// </summary>
        public object View { get; set; }
        public string Name { get; set; }


        public AutomatedView()
        {

        }
    }

    public class TestCase
    {
        public string CaseName { get; set; }
        public string ViewController { get; set; }
        public string Command { get; set; }
        public string Params { get; set; }
        /// <summary>
        /// A case that never sets this gets TALNENIA, the zero member.
        /// </summary>
        public AutomatedTarget Target { get; set; }
        public ParamTypes ParamType { get; set; }
        public bool Enabled { get; set; }

        public TestCase()
        {

        }

    }
}
