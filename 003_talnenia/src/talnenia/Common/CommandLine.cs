/*
 * Parses command-line arguments into named parameters, checks them, and builds a help text from
 * the parameters that have descriptions. Callers register parameters with AddParameter and then
 * call Validate, which runs Parse and then checks each parameter. Parse fills in each Parameter's
 * IsSpecified and Value, and registers any token it does not recognise. The indexer, DisplayGuide
 * and HasArgs then read that state. FormatGuide reads the same parameter list, and maxNameLength,
 * the widest registered name, sets the width of the name column.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace talnenia.Common
{
    public class CommandLine
    {
        /// <summary>
        /// Characters that mark a token as a parameter name rather than a value; IsParameter checks
        /// only the token's first character against this set.
        /// </summary>
        private static readonly string ParameterPrefixes;

        /// <summary>
        /// Length of the longest name ever added, including names that Parse registers
        /// automatically; it sets the padded name column in FormatParam.
        /// </summary>
        private int maxNameLength;
        /// <summary>
        /// Registered parameters in insertion order; the usage line and parameter list in the guide
        /// follow this order.
        /// </summary>
        private List<Parameter> parameters;
        [CompilerGenerated]
        private bool isValid;
        [CompilerGenerated]
        private string[] args;
        [CompilerGenerated]
        private string executable;
        [CompilerGenerated]
        private string description;
        [CompilerGenerated]
        private string usage;
        [CompilerGenerated]
        private string seeAlso;
        [CompilerGenerated]
        private string details;
        [CompilerGenerated]
        private string examples;
        [CompilerGenerated]
        private string copyright;

        public bool IsValid
        {
            [CompilerGenerated]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isValid;
            }
            [CompilerGenerated]
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected set
            {
                isValid = value;
            }
        }

        public string[] Args
        {
            [CompilerGenerated]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return args;
            }
            [CompilerGenerated]
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                args = value;
            }
        }

        public string Executable
        {
            [CompilerGenerated]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return executable;
            }
            [CompilerGenerated]
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected set
            {
                executable = value;
            }
        }

        public string Description
        {
            [CompilerGenerated]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return description;
            }
            [CompilerGenerated]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                description = value;
            }
        }

        public string Usage
        {
            [CompilerGenerated]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return usage;
            }
            [CompilerGenerated]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                usage = value;
            }
        }

        public string SeeAlso
        {
            [CompilerGenerated]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return seeAlso;
            }
            [CompilerGenerated]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                seeAlso = value;
            }
        }

        public string Details
        {
            [CompilerGenerated]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return details;
            }
            [CompilerGenerated]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                details = value;
            }
        }

        public string Examples
        {
            [CompilerGenerated]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return examples;
            }
            [CompilerGenerated]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                examples = value;
            }
        }

        public string Copyright
        {
            [CompilerGenerated]
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return copyright;
            }
            [CompilerGenerated]
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                copyright = value;
            }
        }

        /// <summary>
        /// True when a parameter matching "-h" was specified. Matching ignores case unless the
        /// stored parameter is case-sensitive, so an unregistered "-H" that Parse added also
        /// matches.
        /// </summary>
        public bool DisplayGuide
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return GetParameter("-h")?.IsSpecified ?? false;
            }
        }

        /// <summary>
        /// False until Parse has stored the arguments, and false for an empty array.
        /// </summary>
        public bool HasArgs
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                string[] currentArgs = Args;
                if (currentArgs == null)
                {
                    return false;
                }
                return currentArgs.Length != 0;
            }
        }

        /// <summary>
        /// Returns the parameter's value, or "" when no parameter matches or its value is null.
        /// </summary>
        public string this[string name]
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return GetParameter(name)?.Value ?? "";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CommandLine()
        {
            parameters = new List<Parameter>();
            // The process's friendly name starts the generated usage line.
            Executable = AppDomain.CurrentDomain.FriendlyName;
        }

        /// <summary>
        /// Returns the existing parameter unchanged if the name already matches one, so a second
        /// call with different values, default or description is ignored. New parameters are
        /// optional and their names ignore case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Parameter AddParameter(string name, string values, string default_value, string description)
        {
            Parameter parameter = GetParameter(name);
            if (parameter == null)
            {
                parameter = new Parameter(name, values, default_value, description, false);
                parameters.Add(parameter);
                maxNameLength = Math.Max(maxNameLength, name.Length);
            }
            return parameter;
        }

        /// <summary>
        /// Refuses null and any name that already matches, returning false, so registered names
        /// stay unique under GetParameter's comparison.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AddParameter(Parameter param)
        {
            if (param == null)
            {
                return false;
            }
            if (GetParameter(param.Name) != null)
            {
                return false;
            }
            parameters.Add(param);
            maxNameLength = Math.Max(maxNameLength, param.Name.Length);
            return true;
        }

        /// <summary>
        /// Linear search that returns the first match. Each stored parameter decides the comparison
        /// through its own IsCaseSensitive, so a case-insensitive "-Out" is found by "-out".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Parameter GetParameter(string name)
        {
            foreach (Parameter param in parameters)
            {
                if (param.Name.Equals(name, param.IsCaseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase))
                {
                    return param;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs Parse, then validates parameters in list order and stops at the first failure,
        /// which leaves IsValid false. Unknown tokens have already been registered by Parse with no
        /// options and not mandatory, so they never cause a failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool Validate(string[] args)
        {
            Parse(args);
            bool result;
            foreach (Parameter item in parameters)
            {
                if (!ValidateParameter(item))
                {
                    IsValid = (result = false);
                    return result;
                }
            }
            return IsValid = true;
        }

        /// <summary>
        /// Single pass with one pending parameter. A token without a prefix becomes the Value of
        /// the pending parameter, and the pending parameter is then cleared. Any other token is
        /// looked up or registered, marked specified and becomes pending. For {"-o","a.txt","-v"},
        /// -o gets "a.txt" and -v keeps its default. A bare token with nothing pending is itself
        /// registered as a parameter. The array must not be null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void Parse(string[] args)
        {
            Parameter parameter = null;
            foreach (string arg in args)
            {
                if (!IsParameter(arg) && parameter != null)
                {
                    // Each name takes at most one value; clearing the pending parameter makes the
                    // next bare token a parameter name of its own.
                    parameter.Value = arg;
                    parameter = null;
                    continue;
                }
                parameter = GetParameter(arg);
                if (parameter == null)
                {
                    // Registered with an empty description, so it never appears in the usage line
                    // or parameter list, although its name can still widen the name column.
                    parameter = AddParameter(arg, "", "", "");
                }
                parameter.IsSpecified = true;
            }
            // Stored only after every token is processed, so HasArgs stays false if parsing
            // throws.
            Args = args;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual bool IsParameter(string s)
        {
            // Null or empty tokens count as values, not names.
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }
            return ParameterPrefixes.Contains(s[0].ToString() ?? "");
        }

        /// <summary>
        /// Override point for subclass checks; by default the parameter judges itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual bool ValidateParameter(Parameter param)
        {
            return param.Validate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PringGuide()
        {
            Console.WriteLine(FormatGuide());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string FormatGuide()
        {
            string guide = "";
            if (!string.IsNullOrEmpty(Description))
            {
                guide = guide + Description + "\n";
            }
            // A generated usage line is stored in Usage, so parameters added after the first call
            // do not appear in it. If the generated line is empty, it is rebuilt on every call.
            if (string.IsNullOrEmpty(Usage))
            {
                Usage = FormatUsage();
            }
            guide += Usage;
            guide += FormatParams();
            if (!string.IsNullOrEmpty(Details))
            {
                guide = guide + Details + "\n";
            }
            if (!string.IsNullOrEmpty(Examples))
            {
                guide = guide + "\nExamples\n" + Examples + "\n";
            }
            if (!string.IsNullOrEmpty(SeeAlso))
            {
                guide = guide + "\nSee Also\n" + SeeAlso + "\n";
            }
            if (!string.IsNullOrEmpty(Copyright))
            {
                guide = guide + Copyright + "\n";
            }
            return guide;
        }

        /// <summary>
        /// Produces "&lt;executable&gt; &lt;param usages&gt;\n", or "" when no parameter has a
        /// description.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatUsage()
        {
            string paramUsages = "";
            foreach (Parameter item in parameters)
            {
                paramUsages += FormatParamUsage(item);
            }
            if (paramUsages == "")
            {
                return "";
            }
            return Executable + " " + paramUsages + "\n";
        }

        /// <summary>
        /// Returns "" when no parameter has a description. Otherwise it adds a trailing blank line
        /// after the list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatParams()
        {
            string paramList = "";
            foreach (Parameter item in parameters)
            {
                paramList += FormatParam(item);
            }
            if (paramList == "")
            {
                return "";
            }
            return paramList + "\n";
        }

        /// <summary>
        /// Only parameters with a description appear. A mandatory parameter with options "a|b"
        /// renders as "-m &lt;a|b&gt; ", and an optional one as "[-m &lt;a|b&gt;] ".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual string FormatParamUsage(Parameter param)
        {
            string text = "";
            string optionList = "";
            if (string.IsNullOrEmpty(param.Description))
            {
                return "";
            }
            optionList = (param.HasOptions ? (" <" + string.Join("|", param.Options) + ">") : "");
            if (param.IsMandatory)
            {
                return text + param.Name + optionList + " ";
            }
            return text + "[" + param.Name + optionList + "] ";
        }

        /// <summary>
        /// Left-aligns the name in a column maxNameLength wide, followed by two spaces. With width
        /// 5, "-h" becomes "-h     Show help". Further lines of a multi-line description are
        /// indented by a blank name column.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual string FormatParam(Parameter param)
        {
            string entry = "";
            string lineFormat = "{0,-" + maxNameLength.ToString() + "}  {1}";
            if (string.IsNullOrEmpty(param.Description))
            {
                return "";
            }
            string[] descriptionLines = param.Description.Split('\n');
            entry = entry + string.Format(lineFormat, param.Name, descriptionLines[0]) + "\n";
            for (int i = 1; i < descriptionLines.Length; i++)
            {
                entry = entry + string.Format(lineFormat, "", descriptionLines[i]) + "\n";
            }
            return entry;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static CommandLine()
        {
            ParameterPrefixes = "-/";
        }
        /// <summary>
        /// One named argument with its description, value, allowed options and flags. Validate uses
        /// these to judge the parameter and sets IsValid. Parameters start not case-sensitive and
        /// not specified.
        /// </summary>
        public class Parameter
        {
            [CompilerGenerated]
            private string name;
            [CompilerGenerated]
            private string description;
            [CompilerGenerated]
            private string value;
            [CompilerGenerated]
            private IList<string> options;
            [CompilerGenerated]
            private bool isMandatory;
            [CompilerGenerated]
            private bool isCaseSensitive;
            [CompilerGenerated]
            private bool isSpecified;
            [CompilerGenerated]
            private bool hasOptions;
            [CompilerGenerated]
            private bool isValid;

            public string Name
            {
                [CompilerGenerated]
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return name;
                }
                [CompilerGenerated]
                [MethodImpl(MethodImplOptions.NoInlining)]
                protected set
                {
                    name = value;
                }
            }

            public string Description
            {
                [CompilerGenerated]
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return description;
                }
                [CompilerGenerated]
                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    description = value;
                }
            }

            public string Value
            {
                [CompilerGenerated]
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return this.value;
                }
                [CompilerGenerated]
                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    this.value = value;
                }
            }

            public IList<string> Options
            {
                [CompilerGenerated]
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return options;
                }
                [CompilerGenerated]
                [MethodImpl(MethodImplOptions.NoInlining)]
                protected set
                {
                    options = value;
                }
            }

            public bool IsMandatory
            {
                [CompilerGenerated]
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return isMandatory;
                }
                [CompilerGenerated]
                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    isMandatory = value;
                }
            }

            public bool IsCaseSensitive
            {
                [CompilerGenerated]
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return isCaseSensitive;
                }
                [CompilerGenerated]
                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    isCaseSensitive = value;
                }
            }

            public bool IsSpecified
            {
                [CompilerGenerated]
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return isSpecified;
                }
                [CompilerGenerated]
                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    isSpecified = value;
                }
            }

            public bool HasOptions
            {
                [CompilerGenerated]
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return hasOptions;
                }
                [CompilerGenerated]
                [MethodImpl(MethodImplOptions.NoInlining)]
                protected set
                {
                    hasOptions = value;
                }
            }

            public bool IsValid
            {
                [CompilerGenerated]
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return isValid;
                }
                [CompilerGenerated]
                [MethodImpl(MethodImplOptions.NoInlining)]
                protected set
                {
                    isValid = value;
                }
            }

            /// <summary>
            /// The default value is the starting Value, and Parse replaces it only when a bare
            /// token follows the name. Options are split on '|'. A null or empty options string
            /// leaves Options null and HasOptions false.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public Parameter(string name, string options, string default_value, string description, bool mandatory)
            {
                Name = name;
                Value = default_value;
                Description = description;
                IsMandatory = mandatory;
                if (!string.IsNullOrEmpty(options))
                {
                    Options = options.Split('|');
                }
                HasOptions = (Options != null && Options.Count > 0);
            }

            /// <summary>
            /// An unspecified parameter is valid only when it is not mandatory. A specified one is
            /// valid when it has no options, or when Value exactly matches one of them. With
            /// options "a|b", a value of "c" fails, and so does "A", because the Contains check
            /// compares exactly.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public virtual bool Validate()
            {
                if (!IsSpecified)
                {
                    return IsValid = !IsMandatory;
                }
                if (Options == null || (Options != null && Options.Contains(Value)))
                {
                    return IsValid = true;
                }
                return IsValid = false;
            }
        }
    }
}
