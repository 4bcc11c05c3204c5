/*
 * Extension helpers that turn text with "<br>" markers into trimmed, upper-cased lines.
 */
using System;
using System.Linq;

namespace Veiculos.Shared.Extensions
{
    public static class StringExtensions
    {
        public static string QuebraLinha(this string str)
        {
            // Only these four spellings split. For example, " a <br><br> b" becomes "A" and "B"
            // joined by NewLine.
            string [] parsed = str.Split(new[] { "<BR>", "<br>", "<Br>", "<bR>" }, StringSplitOptions.RemoveEmptyEntries);

            return string.Join(Environment.NewLine, parsed.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => Formata(x)).ToArray());
        }

        public static string Formata(this string str) => str?.Trim().ToUpper();
    }
}
