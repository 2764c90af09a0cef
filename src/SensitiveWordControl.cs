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
        // Rejects a name if it appears anywhere inside the word list text; an empty name always
        // matches and is rejected.
        if (SensitiveWord.Contains(name)) {
            return false;
        }
        return true;
    }
}
