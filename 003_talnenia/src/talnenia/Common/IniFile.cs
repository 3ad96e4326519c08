/*
 * Parses an INI file once, at construction, into a list of named sections, each a string-to-string
 * dictionary, and answers every lookup from that list without reading the file again. Reader.Read
 * turns the text into trimmed, non-blank lines. It skips ';' comment lines, starts a new section
 * at each bracketed line, and stores key=value lines in the latest section. All lookups go through
 * GetSection, which matches section names ignoring case. Keys inside a section use the
 * dictionary's default comparer, so key lookups are case-sensitive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace talnenia.Common
{
    public class IniFile
    {
        /// <summary>
        /// Sections are kept in file order, and a repeated header adds a second Section rather than
        /// merging into the first.
        /// </summary>
        private readonly List<Section> _sections;

        /// <summary>
        /// Returns the live list rather than a copy, so callers that add or remove sections change
        /// what later lookups find.
        /// </summary>
        public List<Section> Sections
        {
            get { return _sections; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IniFile"/> class.
        /// </summary>
        /// <param name="file">The file.</param>
        public IniFile(string file)
        {
            _sections = Reader.Read(file);
        }

        /// <summary>
        /// A missing section gives null here rather than an exception.
        /// </summary>
        public Section this[string section]
        {
            get
            {
                return GetSection(section);
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="key">The key.</param>
        /// <param name="default">The default.</param>
        /// <returns></returns>
        public string GetValue(string section, string key, string @default = null)
        {
            Section s = GetSection(section);
            // A missing section and a missing key both give @default, which is null when the
            // caller passes nothing.
            if (s == null || !s.ContainsKey(key)) return @default;

            return s[key];
        }

        /// <summary>
        /// Gets the keys.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <returns></returns>
        public string[] GetKeys(string section)
        {
            Section s = GetSection(section);
            // Gives an empty array rather than null, so callers can loop without a null check.
            if (s == null) return new string[0];
            return s.Keys.ToArray();
        }

        /// <summary>
        /// Gets a value indicating whether [contains section].
        /// </summary>
        /// <param name="section">The section.</param>
        /// <returns>
        ///   <c>true</c> if [contains section]; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsSection(string section)
        {
            return GetSection(section) != null;
        }

        /// <summary>
        /// Gets the section.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <returns></returns>
        public Section GetSection(string section)
        {
            foreach (Section s in Sections)
            {
                // The first case-insensitive match wins, so with [Main] followed later by [main],
                // the second section is never returned by name.
                if (string.Compare(s.Name, section, true) == 0) return s;
            }
            return null;
        }

        /// <summary>
        /// Gets the section names.
        /// </summary>
        /// <returns></returns>
        public string[] GetSectionNames()
        {
            // Includes duplicate names, in file order.
            List<string> tmp = new List<string>();
            foreach (Section s in Sections)
                tmp.Add(s.Name);
            return tmp.ToArray();
        }

        public class Reader
        {
            public static List<Section> Read(string file)
            {
                List<Section> ret = new List<Section>();
                try
                {
                    Section currentSection = null;
                    // A missing file gives an empty list, so the IniFile simply has no sections.
                    if (!File.Exists(file))
                    {
                        return ret;
                    }

                    // Blank lines are dropped and the rest trimmed, so indentation never reaches
                    // the header and key parsing below.
                    foreach (string line in File.ReadAllText(file).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Where(t => !string.IsNullOrWhiteSpace(t)).Select(t => t.Trim()))
                    {
                        if (line.StartsWith(";"))
                        {
                            continue;
                        }

                        if (line.StartsWith("[") && line.EndsWith("]"))
                        {
                            // For "[Main]", LastIndexOf gives 5 and Substring(1, 4) gives "Main".
                            // Spaces inside the brackets are kept, so "[ a ]" is named " a ".
                            currentSection = new Section(line.Substring(1, line.LastIndexOf("]") - 1));
                            ret.Add(currentSection);
                        }
                        else
                        {
                            // The split is at the first '=', so "a=b=c" stores key "a" with value
                            // "b=c". Key and value are not trimmed, so "a = b" stores key "a "
                            // with value " b".
                            int index = line.IndexOf("=");
                            // Lines before any header and lines without '=' are ignored.
                            if (index != -1 && currentSection != null)
                            {
                                // The indexer overwrites, so when a key repeats in one section the
                                // last value wins.
                                currentSection[line.Substring(0, index)] = line.Substring(index + 1);
                            }
                        }
                    }
                }
                catch
                {
                    //nothing to do here; suppress exception
                }

                // Any exception while reading leaves the sections parsed up to that point in ret,
                // and those are returned.
                return ret;
            }
        }

        public class Section : Dictionary<string, string>
        {
            public string Name { get; set; }

            public Section(string name)
            {
                Name = name;
            }
        }
    }
}
