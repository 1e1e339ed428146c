using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace PropertiesManagerNS.Serialization
{
    /// <summary>
    /// Writes values as brace-balanced one-line blocks {type:payload} and profiles as files.
    ///  * text, numbers (invariant culture), bool and enums: the value as text, with % { } ¦ and
    ///    line breaks escaped as %XXXX (their char code);
    ///  * arrays: the blocks of their elements;
    ///  * any other object: name{block} of the value of each IProperty field; it is read back by
    ///    creating the type (a non-public constructor will do) and setting these values.
    /// null is written as {}.
    /// </summary>
    public static class ProfileSerializer
    {
        private const BindingFlags FIELDS = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        private const string SPECIAL = "%{}¦\r\n";

        #region values

        /// <summary>
        /// Writes value as one block, with prefix in front of it.
        /// </summary>
        public static string serialize(object value, string prefix)
        {
            if (value == null)
            {
                return prefix + "{}";
            }
            Type t = value.GetType();
            string payload;
            if (value is string || value is Enum || t.IsPrimitive)
            {
                string text = value is double ? ((double)value).ToString("R", CultureInfo.InvariantCulture)
                                              : Convert.ToString(value, CultureInfo.InvariantCulture);
                payload = Regex.Replace(text, "[" + SPECIAL + "]", m => "%" + ((int)m.Value[0]).ToString("X4"));
            }
            else if (value is Array)
            {
                payload = string.Concat(((Array)value).Cast<object>().Select(o => serialize(o, "")));
            }
            else
            {
                var builder = new StringBuilder();
                foreach (FieldInfo f in t.GetFields(FIELDS))
                {
                    var prop = f.GetValue(value) as IProperty;
                    if (prop != null)
                    {
                        builder.Append(serialize(prop.getValue(), f.Name));
                    }
                }
                payload = builder.ToString();
            }
            return prefix + "{" + t.FullName + ":" + payload + "}";
        }

        /// <summary>
        /// Reads the first block in text back; text before and after it is ignored. Throws when
        /// no block is found or its type is unknown.
        /// </summary>
        public static object deserialize(string text)
        {
            int start = text.IndexOf('{');
            string block = text.Substring(start + 1, ChoiceProperty.findStart(text) - start - 2);
            if (block == "")
            {
                return null;
            }
            int colon = block.IndexOf(':');
            string typeName = block.Substring(0, colon);
            Type t = findType(typeName);
            string payload = block.Substring(colon + 1);
            if (t == typeof(string) || t.IsEnum || t.IsPrimitive)
            {
                payload = Regex.Replace(payload, "%([0-9A-F]{4})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
                return t.IsEnum ? Enum.Parse(t, payload) : Convert.ChangeType(payload, t, CultureInfo.InvariantCulture);
            }
            var parts = new List<string>();
            int idx = 0;
            for (string part = findNextPart(payload, ref idx); part != null; part = findNextPart(payload, ref idx))
            {
                parts.Add(part);
            }
            if (t.IsArray)
            {
                Array array = Array.CreateInstance(t.GetElementType(), parts.Count);
                for (int i = 0; i < parts.Count; i++)
                {
                    array.SetValue(deserialize(parts[i]), i);
                }
                return array;
            }
            object o = Activator.CreateInstance(t, true);
            foreach (string part in parts)
            {
                // the fresh object's own property gets the saved value
                object prop = t.GetField(part.Substring(0, part.IndexOf('{')), FIELDS)?.GetValue(o);
                prop?.GetType().GetProperty("Value").SetValue(prop, deserialize(part));
            }
            return o;
        }

        /// <summary>
        /// Returns the text from idx to the end of the next block (a prefix in front of it
        /// included) and moves idx past it; null when no whole block is left.
        /// </summary>
        public static string findNextPart(string text, ref int idx)
        {
            int end = text.IndexOf('{', idx) < 0 ? 0 : ChoiceProperty.findStart(text.Substring(idx));
            if (end == 0)
            {
                idx = text.Length;
                return null;
            }
            string part = text.Substring(idx, end);
            idx += end;
            return part;
        }

        /// <summary>
        /// The type of that full name in any loaded assembly, null when there is none.
        /// </summary>
        private static Type findType(string fullName)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(x => x != null);
        }

        #endregion values

        #region profiles

        /// <summary>
        /// Writes the profile's type, then one line per IProperty field: field name¦kind¦the property's line.
        /// </summary>
        public static void serializeProfile(AbstractPropertiesProfile profile, string path)
        {
            var lines = new List<string> { profile.GetType().FullName };
            foreach (FieldInfo f in profile.GetType().GetFields(FIELDS))
            {
                var prop = f.GetValue(profile) as IProperty;
                if (prop != null)
                {
                    lines.Add(f.Name + "¦" + prop.GetType().FullName + "¦" + prop);
                }
            }
            File.WriteAllLines(path, lines);
        }

        /// <summary>
        /// Reads a file written by serializeProfile into a new profile of the saved type. Each
        /// property read takes in the profile's own one through update and replaces it; lines that
        /// do not parse leave the default. Null when the file is missing or holds no profile.
        /// </summary>
        public static AbstractPropertiesProfile deserializeProfile(string path)
        {
            try
            {
                string[] lines = File.ReadAllLines(path);
                Type t = findType(lines[0]);
                var profile = (AbstractPropertiesProfile)Activator.CreateInstance(t, true);
                foreach (string line in lines.Skip(1))
                {
                    string[] parts = line.Split(new[] { '¦' }, 3);
                    FieldInfo f = t.GetField(parts[0], FIELDS);
                    var saved = parts.Length < 3 ? null : findType(parts[1])?.GetMethod("parse", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(string) }, null)
                                    ?.Invoke(null, new object[] { parts[2] }) as IProperty;
                    if (saved != null && f != null && f.FieldType.IsInstanceOfType(saved))
                    {
                        var own = f.GetValue(profile) as IProperty;
                        if (own != null)
                        {
                            saved.update(own);
                        }
                        f.SetValue(profile, saved);
                    }
                }
                return profile;
            }
            catch (Exception) { }
            return null;
        }

        #endregion profiles
    }
}
