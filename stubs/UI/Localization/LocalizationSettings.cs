// Stand-in for UnityEngine.Localization.Settings (Localization package): the locales and string tables, read from one JSON data file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.Localization.Tables;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.Localization.Settings
{
    public class LocalesProvider
    {
        private readonly List<Locale> locales = new List<Locale>();

        public List<Locale> Locales
        {
            get { return locales; }
        }
    }

    public class LocalizedStringDatabase
    {
        // table -> key -> locale code -> text
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> tables =
            new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

        internal Dictionary<string, Dictionary<string, Dictionary<string, string>>> Tables
        {
            get { return tables; }
        }

        // The entry's text in the locale (the selected one when none is given); a missing or empty text reads as the key.
        public string GetLocalizedString(TableReference tableReference, TableEntryReference tableEntryReference, Locale locale = null)
        {
            string key = tableEntryReference.Key ?? "";
            if (locale == null)
                locale = LocalizationSettings.SelectedLocale;
            Dictionary<string, Dictionary<string, string>> table;
            Dictionary<string, string> texts;
            string text;
            if (locale != null
                && tableReference.TableCollectionName != null
                && tables.TryGetValue(tableReference.TableCollectionName, out table)
                && table.TryGetValue(key, out texts)
                && texts.TryGetValue(locale.Identifier.Code, out text)
                && !string.IsNullOrEmpty(text))
                return text;
            // Without a text, the key itself comes back; the package by default returns a message
            // saying that no translation was found for the key in the table.
            return key;
        }
    }

    public static class LocalizationSettings
    {
        private static string tablesPath;
        private static LocalesProvider availableLocales;
        private static LocalizedStringDatabase stringDatabase;
        private static Locale selectedLocale;

        static LocalizationSettings()
        {
            StandIn.Host.Resetting += OnReset;
        }

        // Raised after SelectedLocale changes to another locale.
        public static event Action<Locale> SelectedLocaleChanged;

        // The data file with the locales and tables; setting it makes the next use read it again.
        public static string TablesPath
        {
            get { return tablesPath ?? Path.Combine(AppContext.BaseDirectory, "Localization.json"); }
            set { tablesPath = value; Unload(); }
        }

        public static LocalesProvider AvailableLocales
        {
            get { Load(); return availableLocales; }
        }

        public static LocalizedStringDatabase StringDatabase
        {
            get { Load(); return stringDatabase; }
        }

        // The first available locale until one is chosen.
        public static Locale SelectedLocale
        {
            get
            {
                Load();
                // With none chosen, the first listed locale is taken; the package instead consults
                // its startup locale selectors, such as the system language.
                if (selectedLocale == null && availableLocales.Locales.Count > 0)
                    selectedLocale = availableLocales.Locales[0];
                return selectedLocale;
            }
            set
            {
                Locale current = SelectedLocale;
                if (value == current)
                    return;
                if (value != null && current != null && value.Identifier.Code == current.Identifier.Code)
                    return;
                selectedLocale = value;
                SelectedLocaleChanged?.Invoke(value);
            }
        }

        // The tables are read at once, so the operation is already done.
        public static AsyncOperationHandle InitializationOperation
        {
            get { Load(); return AsyncOperationHandle.Done(); }
        }

        private static void Unload()
        {
            availableLocales = null;
            stringDatabase = null;
            selectedLocale = null;
        }

        // The path stays; the texts that listened are gone with the world.
        private static void OnReset()
        {
            Unload();
            SelectedLocaleChanged = null;
        }

        // Format: {"locales":["en","ko"],"tables":{"Table":{"Key":{"en":"text","ko":"text"}}}}.
        // A missing file gives the one locale "en" and no entries.
        private static void Load()
        {
            if (availableLocales != null)
                return;
            LocalesProvider locales = new LocalesProvider();
            LocalizedStringDatabase database = new LocalizedStringDatabase();
            string path = TablesPath;
            // Everything is read synchronously from one JSON file here, whereas the package loads
            // locales and string tables as addressable assets, asynchronously.
            if (File.Exists(path))
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    JsonElement root = doc.RootElement;
                    JsonElement element;
                    if (root.TryGetProperty("locales", out element))
                    {
                        foreach (JsonElement code in element.EnumerateArray())
                            locales.Locales.Add(Locale.CreateLocale(code.GetString()));
                    }
                    if (root.TryGetProperty("tables", out element))
                    {
                        foreach (JsonProperty table in element.EnumerateObject())
                        {
                            Dictionary<string, Dictionary<string, string>> entries = new Dictionary<string, Dictionary<string, string>>();
                            foreach (JsonProperty entry in table.Value.EnumerateObject())
                            {
                                Dictionary<string, string> texts = new Dictionary<string, string>();
                                if (entry.Value.ValueKind == JsonValueKind.Object)
                                {
                                    foreach (JsonProperty text in entry.Value.EnumerateObject())
                                        texts[text.Name] = text.Value.ValueKind == JsonValueKind.String ? text.Value.GetString() : null;
                                }
                                entries[entry.Name] = texts;
                            }
                            database.Tables[table.Name] = entries;
                        }
                    }
                }
            }
            if (locales.Locales.Count == 0)
                locales.Locales.Add(Locale.CreateLocale("en"));
            stringDatabase = database;
            availableLocales = locales;
        }
    }
}
