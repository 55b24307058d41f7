/*
 * Returns display text for an id from the Language text resource, parsed on the first call and
 * cached; an id with no entry comes back unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager : SingletonMono<LanguageManager>
{
    private Dictionary<string, string> texts;

    public string GetTextById(string id)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            foreach (string line in Resources.Load<TextAsset>("Language").text.Split('\n'))
            {
                // Trim also drops the \r of CRLF lines; the limit of 2 keeps later '=' signs in
                // the value, so a=b=c maps a to b=c.
                string[] pair = line.Trim().Split('=', 2);
                if (pair.Length == 2)
                    texts[pair[0]] = pair[1];
            }
        }
        return texts.GetValueOrDefault(id, id);
    }
}
