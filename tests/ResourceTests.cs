/*
 * Checks that the shipped language files and the tray icon match what the program uses. It scans
 * the GalvoRa source folder beside the tests for GetNote calls with literal keys, then requires
 * each key in the eng and rus files that sit next to the test binaries.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using PelbeZo.ELocalization;
using Xunit;

namespace GalvoRa.Tests
{
    public class ResourceTests
    {
        /// <summary>
        /// CallerFilePath gives this file's path at build time, so the source folder is found from
        /// where the tests were built, not from where they run. Only keys written as quoted
        /// literals match, so a key passed in a variable goes unchecked.
        /// </summary>
        static string[] NotesTheCodeAsksFor([CallerFilePath] string here = "")
        {
            string source = Path.Combine(Path.GetDirectoryName(here), "..", "GalvoRa");
            return Directory.GetFiles(source, "*.cs", SearchOption.AllDirectories)
                .SelectMany(file => Regex.Matches(File.ReadAllText(file), "GetNote\\(\"([^\"]+)\"\\)").Cast<Match>())
                .Select(match => match.Groups[1].Value).Distinct().ToArray();
        }

        [Theory]
        [InlineData("eng")]
        [InlineData("rus")]
        public void ShippedLanguageHoldsEveryNoteTheCodeAsksFor(string lang)
        {
            Language language = LanguageStream.Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, lang + ".L"));
            string[] notes = NotesTheCodeAsksFor();
            // If the scan found nothing, Assert.All would pass with nothing to check.
            Assert.NotEmpty(notes);
            Assert.All(notes, key => Assert.True(language.ContainsNote(key), lang + " lacks " + key));
            // The tray menu's clicks are told apart by their text.
            string[] tray = { "show", "hide", "t2", "t3", "t4", "t5", "t6" };
            // Equal counts before and after Distinct mean no two tray entries share a text.
            Assert.Equal(tray.Length, tray.Select(language.GetNote).Distinct().Count());
        }

        [Fact]
        public void TrayIconLoads()
        {
            Assert.NotNull(GalvoRa.Properties.Resources.tray);
        }
    }
}
