// Replacement for the StandaloneFileBrowser (SFB) plug-in's file panel, which no registry serves: it prints the
// title and the filters, reads one path from standard input and returns it when the file exists and a filter
// takes its extension ("*" takes any). An empty line, the end of input or anything else is a cancelled panel.
using System;
using System.IO;
using System.Linq;

namespace SFB
{
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    public class StandaloneFileBrowser
    {
        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect)
        {
            Console.WriteLine(title);
            foreach (ExtensionFilter filter in extensions)
                Console.WriteLine("  " + filter.Name + " (" + string.Join(", ", filter.Extensions.Select(e => "*." + e)) + ")");
            Console.WriteLine("path:");
            string path = Console.ReadLine()?.Trim();
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return new string[0];
            string extension = Path.GetExtension(path).TrimStart('.');
            bool taken = extensions.Any(f => f.Extensions.Any(e => e == "*" || string.Equals(e, extension, StringComparison.OrdinalIgnoreCase)));
            return taken ? new[] { path } : new string[0];
        }
    }
}
