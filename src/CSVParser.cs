/*
 * Parses CSV text into columns keyed by header: the first row holds headers, the first column
 * holds row ids, and each header after the first maps ids to that row's cell. Parse resets the row
 * list and calls GetLines, which splits the text into rows of fields and then calls CollectWords
 * to check widths and build the maps. All work is synchronous, so the callback runs before Parse
 * returns, and every failure reports null to it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CSVParser
{
    private const char m_delimiter = ',';

    /// <summary>
    /// Kept from Parse until CollectWords or an error path reports a result.
    /// </summary>
    private Action<Dictionary<string, Dictionary<string, string>>> m_callback;

    private List<List<string>> m_list;
    private List<string> m_headers;

    /// <summary>
    /// Null or empty text reports null at once and leaves any earlier state untouched.
    /// </summary>
    public void Parse(string text, Action<Dictionary<string, Dictionary<string, string>>> callback)
    {
        if (String.IsNullOrEmpty(text))
        {
            Debug.Log("CSVParser Error: text is empty or null!");
            callback?.Invoke(null);
            return;
        }

        m_callback = callback;

        m_list = new List<List<string>>();

        GetLines(text);
    }

    private void GetLines(string file_contents)
    {
        int end = file_contents.Length;

        int cursor = 0;
        List<string> new_words = new List<string>();
        StringBuilder word_builder = new StringBuilder(string.Empty);
        // True between an opening and a closing quote; commas and newlines inside are kept as
        // text, and a doubled quote becomes one quote character.
        bool parse_str = false;
        while (cursor < end)
        {
            char next_ch = file_contents[cursor++];
            switch (next_ch)
            {
                case '"':
                    if (!parse_str)
                    {
                        parse_str = true;
                    }
                    else
                    {
                        // A closing quote that is the last character must end the field and row
                        // itself, since no later character is left to do it.
                        if (cursor == end)
                        {
                            parse_str = false;
                            goto case '\n';
                        }
                        else if (file_contents[cursor] == '"')
                        {
                            word_builder.Append("\"");
                            cursor++;
                        }
                        else
                        {
                            parse_str = false;
                        }
                    }
                    break;
                // Carriage returns are dropped everywhere, even inside quotes, so CRLF and LF line
                // ends parse alike.
                case '\r':
                    break;
                case '\n':
                case m_delimiter:
                    if (parse_str)
                    {
                        word_builder.Append(next_ch);
                    }
                    else
                    {
                        new_words.Add(word_builder.ToString());
                        word_builder.Length = 0;
                        if (next_ch == '\n' || cursor == end)
                        {
                            // A blank line (one empty field) holds no row.
                            if (new_words.Count > 1 || new_words[0].Length > 0)
                                m_list.Add(new List<string>(new_words));
                            new_words.Clear();
                        }
                    }
                    break;
                default:
                    word_builder.Append(next_ch);
                    // At the last character, the field and row are finished as a newline would
                    // finish them, so text without a final newline keeps its last row.
                    if (cursor == end)
                    {
                        goto case '\n';
                    }
                    break;
            }
        }

        try
        {
            CollectWords();
        }
        catch (Exception e)
        {
            Debug.LogError("CSVParser: " + e);
            m_callback?.Invoke(null);
        }
    }

    private void CollectWords()
    {
        if (m_list == null || m_list.Count == 0)
        {
            Debug.LogError("CSVParser: list is null!");
            m_callback?.Invoke(null);
            return;
        }

        // Every row must have as many fields as the header row; one mismatch fails the whole
        // parse.
        for (int i = 1; i < m_list.Count; i++)
        {
            if (m_list[i].Count != m_list[0].Count)
            {
                Debug.LogError("CSVParser: count words not equal!");
                m_callback?.Invoke(null);
                return;
            }
        }

        Dictionary<string, Dictionary<string, string>> parse = new Dictionary<string, Dictionary<string, string>>();

        List<string> headers = m_list[0];
        // Header column 0 is skipped because that column holds the ids; a repeated header makes
        // Add throw, which GetLines reports as null.
        for (int i = 1; i < headers.Count; i++)
        {
            parse.Add(headers[i], new Dictionary<string, string>());
        }

        // For rows "key,en" and "hi,Hello", parse["en"]["hi"] is "Hello"; when an id repeats, only
        // its first row's values are kept.
        for (int i = 1; i < m_list.Count; i++)
        {
            List<string> line = m_list[i];
            string id = line[0];
            for (int j = 1; j < line.Count; j++)
            {
                if (!parse[headers[j]].ContainsKey(id))
                {
                    parse[headers[j]].Add(id, line[j]);
                }
            }
        }

        // The callback is taken before it runs, so a fault inside it is not answered with a second
        // call that reports null.
        var callback = m_callback;
        m_callback = null;
        callback?.Invoke(parse);
    }
}
