/*
 * mSetMessage clears the TextMesh, sets the P8Component tick to TimePerLetter and restarts its
 * timer. Each UpdateByTime tick then shows more of the message, until Typing turns false.
 */
using UnityEngine;

/// <summary>Types the text sent with "mSetMessage" into its TextMesh, a letter every TimePerLetter seconds.</summary>
public class AutoType : P8Core.P8Component
{
    public float TimePerLetter = 0.05f;
    string _message = string.Empty;
    int _letters;

    public bool Typing
    {
        get { return _letters < _message.Length; }
    }

    void mSetMessage(string message)
    {
        _message = message;
        _letters = 0;
        GetComponent<TextMesh>().text = string.Empty;
        TimeToUpdate = TimePerLetter;
        ResetUpdatedTime();
    }

    protected override void UpdateByTime(float timePassed)
    {
        base.UpdateByTime(timePassed);

        if (Typing)
        {
            // A late tick catches up: 0.16 seconds at 0.05 per letter adds 3 letters. A shorter
            // tick still adds 1, and Min stops at the message's end.
            _letters = Mathf.Min(_message.Length, _letters + Mathf.Max(1, (int)(timePassed / TimePerLetter)));
            GetComponent<TextMesh>().text = _message.Substring(0, _letters);
        }
    }
}
