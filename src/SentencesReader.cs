using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Gives the game's texts in the chosen language. It lives in the first scene and is kept across
/// scenes; a second copy (the first scene loaded again) removes itself. The sentences are read from
/// the text asset Resources/Sentences: {"sentences":[{"id":1,"en":"...","es":"..."},...]}.
/// Languages: 1 English (the default), 2 Spanish, stored in PlayerPrefs "LanguageSelected".
/// </summary>
public class SentencesReader : MonoBehaviour
{
    public static SentencesReader instance;

    [System.Serializable]
    class Sentence
    {
        public int id;
        public string en;
        public string es;
    }

    [System.Serializable]
    class SentencesFile
    {
        public List<Sentence> sentences = new List<Sentence>();
    }

    Dictionary<int, Sentence> sentences;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        sentences = new Dictionary<int, Sentence>();
        TextAsset asset = Resources.Load<TextAsset>("Sentences");
        foreach (Sentence s in JsonConvert.DeserializeObject<SentencesFile>(asset.text).sentences)
        {
            sentences[s.id] = s;
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Sentence id in language lang, or in the chosen language when lang is -1. A language that
    /// lacks the sentence gives the English one.
    /// </summary>
    public string Translation(int id, int lang = -1)
    {
        Sentence s;
        if (!sentences.TryGetValue(id, out s))
        {
            Debug.LogWarning("SentencesReader: no sentence " + id);
            return string.Empty;
        }

        if (lang == -1)
        {
            lang = PlayerPrefs.GetInt("LanguageSelected", 1);
        }
        string text = lang == 2 ? s.es : s.en;
        return string.IsNullOrEmpty(text) ? s.en : text;
    }

    public void ChangeDefaultLanguage(int lang)
    {
        PlayerPrefs.SetInt("LanguageSelected", lang);
    }
}
