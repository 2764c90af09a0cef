using UnityEngine;

public class SensitiveWordControl : MonoBehaviour
{
    public static SensitiveWordControl self;
    string SensitiveWord;
    public TextAsset testTxt;

	// Use this for initialization
	void Awake()
    {
        self = this;
        SensitiveWord = testTxt.text;
	}

    public bool isNameOk(string name) {
        // Rejects a name if it contains any word from the word list text; an empty name is
        // always rejected.
        if (name.Length == 0) {
            return false;
        }
        string[] words = SensitiveWord.Split(new char[] { '\r', '\n', ',', '|' }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string word in words) {
            string w = word.Trim();
            if (w.Length > 0 && name.Contains(w)) {
                return false;
            }
        }
        return true;
    }
}
