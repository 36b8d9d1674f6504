/*
 * Holds one entry's pron, word and expl strings parsed from JSON.
 */
using LitJson;

public class Word
{
    public string pron;
    public string word;
    public string expl;
}
