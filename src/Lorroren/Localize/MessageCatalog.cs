/*
 * Builds a key-to-translation dictionary from one gettext .po file chosen by the config, then
 * answers lookups from it. Load composes the path and reads the lines. parsePo walks them,
 * tracking which builder (id or translation) a bare quoted line extends. addMessage stores each
 * finished pair, and unquote strips the quotes and resolves escapes. An empty translation falls
 * back to the key, just like a missing one.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Lorroren.Localize {
    /// <summary>
    /// Messages of one language, read from the gettext catalogue
    /// "{directory}/{culture name}/{domain}.po" that the config names. A key without a
    /// translation, or without any catalogue, translates to itself.
    /// </summary>
    public class MessageCatalog {
        private readonly Dictionary<string, string> messages;

        public MessageCatalog(Dictionary<string, string> messages) {
            this.messages = messages;
        }

        public string GetString(string key) {
            string message;
            // An entry with an empty translation counts as missing, as for untranslated msgids. A
            // null key returns null without touching the dictionary.
            if (key != null && messages.TryGetValue(key, out message) && !string.IsNullOrEmpty(message)) {
                return message;
            }
            return key;
        }

        /// <summary>
        /// The translation used as a format for args.
        /// </summary>
        public string GetString(string key, params object[] args) {
            // With a missing key, the key itself is the format. string.Format throws
            // FormatException when the format names an index beyond args, e.g. "{1}" with one
            // argument.
            return string.Format(GetString(key), args);
        }

        public static MessageCatalog Load(ILocalizeConfig config) {
            var messages = new Dictionary<string, string>();
            if (config != null) {
                // Example: directory D, culture "fr-FR" and domain "messages" give
                // D/fr-FR/messages.po.
                var path = Path.Combine(config.GetDefaultMessageCatalogDirectoryPath(), config.GetDefaultLanguageCulture().Name, config.GetDefaultMessageCatalogDomainName() + ".po");
                // Without the file, the dictionary stays empty, so every key translates to itself;
                // errors from reading an existing file propagate.
                if (File.Exists(path)) {
                    parsePo(File.ReadAllLines(path, Encoding.UTF8), messages);
                }
            }
            return new MessageCatalog(messages);
        }

        /// <summary>
        /// Reads msgid/msgstr pairs; a quoted line alone continues the string before it.
        /// </summary>
        private static void parsePo(string[] lines, Dictionary<string, string> messages) {
            // id stays null until a msgstr line is seen, so a msgid with no msgstr is never
            // stored; current is the builder that bare quoted lines extend.
            string id = null;
            StringBuilder current = null;
            var str = new StringBuilder();
            var idBuilder = new StringBuilder();
            foreach (var rawLine in lines) {
                var line = rawLine.Trim();
                if (line.StartsWith("msgid ")) {
                    // A new msgid first stores the previous pair, and only then clears both
                    // builders; in the other order the previous translation would be lost.
                    addMessage(id, str, messages);
                    idBuilder.Length = 0;
                    str.Length = 0;
                    id = null;
                    current = idBuilder;
                    current.Append(unquote(line.Substring(6)));
                } else if (line.StartsWith("msgstr ")) {
                    // The id is fixed here, so quoted lines after msgstr extend only the
                    // translation.
                    id = idBuilder.ToString();
                    current = str;
                    current.Append(unquote(line.Substring(7)));
                } else if (line.StartsWith("\"") && current != null) {
                    current.Append(unquote(line));
                } else if (line.Length == 0 || line.StartsWith("#")) {
                    // Blank and comment lines end continuation, so a quoted line after them is
                    // ignored.
                    current = null;
                }
            }
            // The last pair has no following msgid to flush it.
            addMessage(id, str, messages);
        }

        private static void addMessage(string id, StringBuilder str, Dictionary<string, string> messages) {
            // The entry with an empty msgid, the .po header, is skipped; a repeated id keeps its
            // last translation.
            if (!string.IsNullOrEmpty(id)) {
                messages[id] = str.ToString();
            }
        }

        private static string unquote(string text) {
            text = text.Trim();
            // Text not wrapped in double quotes yields an empty string rather than an error.
            if (text.Length < 2 || text[0] != '"' || text[text.Length - 1] != '"') {
                return string.Empty;
            }
            var result = new StringBuilder(text.Length);
            for (int i = 1; i < text.Length - 1; i++) {
                var c = text[i];
                // Example: the file text a\nb becomes a, newline, b. Any other escaped character,
                // such as \" or \\, keeps just the character after the backslash. A backslash
                // right before the closing quote stays literal.
                if (c == '\\' && i + 1 < text.Length - 1) {
                    c = text[++i];
                    switch (c) {
                        case 'n': c = '\n'; break;
                        case 't': c = '\t'; break;
                        case 'r': c = '\r'; break;
                    }
                }
                result.Append(c);
            }
            return result.ToString();
        }
    }
}
