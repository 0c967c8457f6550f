/*
 * Renames the object to a random line of a text asset, loading the Names resource if none is
 * assigned.
 */
using UnityEngine;

public class RandomName : MonoBehaviour
{
    public TextAsset textFile;

    string[] names;

    private void Awake()
    {
        if (textFile == null)
        {
            textFile = (TextAsset)Resources.Load("Names");
        }

        if (textFile != null)
        {
            names = textFile.text.Trim().Replace("\r", "").Split('\n');
            gameObject.name = names[Random.Range(0, names.Length)];
        }
    }
}
