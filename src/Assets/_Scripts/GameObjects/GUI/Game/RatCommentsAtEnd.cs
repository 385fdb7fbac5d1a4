/*
 * Chooses and types out an end-of-level comment. Start builds a pool of tips unlocked by finished
 * maps and owned items, and animates the panel from StartPosition to EndPosition. MedalCount sets
 * Medal and Record before enabling this object and Untouched before calling GetComment. GetComment
 * takes a random tip one time in three and a result-based comment otherwise, then sends it to the
 * auto-typer. Update plays the chosen character animation while typing and stops it otherwise.
 */
using System.Collections.Generic;
using P8Core;
using P8Core.P8Input;
using P8Core.P8Time;
using UnityEngine;

/// <summary>
/// Missisipi on Fire
/// </summary>
public class RatCommentsAtEnd : P8Core.P8Component
{
    public AutoType CommentAutoType;
    public TextMesh CommentText;
    public string[] Tips;
    public Vector3 StartPosition;
    public Vector3 EndPosition;
    public float CoTime = 0.5f;

    public GameObject Character1;

    public string CurrentComment { get; set; }

    private string[] _selectedTips;
    /// <summary>
    /// Defaults to no medal, which leads to the last comment branches if it is never set.
    /// </summary>
    private string _medal = GLOBALS.MEDAL_NONE;
    private string _characterAnimation;
    private bool _record;
    private bool _untouched;


    public bool Record
    {
        get { return _record; }
        set { _record = value; }
    }

    public bool Untouched
    {
        get { return _untouched; }
        set { _untouched = value; }
    }

    public string Medal
    {
        get { return _medal; }
        set { _medal = value; }
    }

    protected override void Start()
    {
        base.Start();
        //Selecting tips
        SelectingTips();
        StartCoroutine(UTILS.CoPosition(transform, StartPosition, EndPosition, CoTime));

    }

    public void GetComment()
    {
        CurrentComment = GetRandomComment();
        // With DontRequireReceiver, nothing happens if no component handles mSetMessage.
        CommentAutoType.gameObject.SendMessage("mSetMessage", CurrentComment, SendMessageOptions.DontRequireReceiver);
    }

    public string GetVariableComment()
    {
        string comment;
        // Branches are checked in order, so an untouched run always beats a record. Gold and
        // untouched is happy, and other untouched runs are normal. Then come record with gold,
        // plain gold, and record with silver or bronze, all normal. Plain silver or bronze, and
        // finally no medal, are angry.
        if (Medal == GLOBALS.MEDAL_GOLD && Untouched)
        {
            comment = LocalizationServer.SINGLETON[LOCALIZATION_WORDS.COMMENTEND1];
            _characterAnimation = "happy";
        }
        else if ((Medal == GLOBALS.MEDAL_SILVER || Medal == GLOBALS.MEDAL_BRONZE) && Untouched)
        {
            comment = LocalizationServer.SINGLETON[LOCALIZATION_WORDS.COMMENTEND2];
            _characterAnimation = "normal";
        }
        else if (Untouched)
        {
            comment = LocalizationServer.SINGLETON[LOCALIZATION_WORDS.COMMENTEND3];
            _characterAnimation = "normal";
        }
        else if (Record && Medal == GLOBALS.MEDAL_GOLD && !Untouched)
        {
            comment = LocalizationServer.SINGLETON[LOCALIZATION_WORDS.COMMENTEND4];
            _characterAnimation = "normal";
        }
        else if (Medal == GLOBALS.MEDAL_GOLD)
        {
            comment = LocalizationServer.SINGLETON[LOCALIZATION_WORDS.COMMENTEND5];
            _characterAnimation = "normal";
        }
        else if (Record && (Medal == GLOBALS.MEDAL_SILVER || Medal == GLOBALS.MEDAL_BRONZE))
        {
            comment = LocalizationServer.SINGLETON[LOCALIZATION_WORDS.COMMENTEND6];
            _characterAnimation = "normal";
        }
        else if (Medal == GLOBALS.MEDAL_SILVER || Medal == GLOBALS.MEDAL_BRONZE)
        {
            comment = LocalizationServer.SINGLETON[LOCALIZATION_WORDS.COMMENTEND7];
            _characterAnimation = "angry";
        }
        else
        {
            comment = LocalizationServer.SINGLETON[LOCALIZATION_WORDS.COMMENTEND8];
            _characterAnimation = "angry";
        }
        return comment;
    }

    private string GetRandomComment()
    {
        string comment;
        // The int overload of Random.Range excludes its upper bound, so the result is 0, 1 or 2.
        // Only 0 picks a tip.
        int randomInt = Random.Range(0, 3);
        switch (randomInt)
        {
            case 0:
                // The pool always holds Tips[0], so this range is never empty.
                int randomIndex = Random.Range(0, _selectedTips.Length);
                comment = LocalizationServer.SINGLETON[_selectedTips[randomIndex]];
                break;
            default:
                comment = GetVariableComment();
                break;
        }
        return comment;
    }

    /// <summary>
    /// Reads Tips at indices 0 to 9, so the array needs ten entries once the later maps are
    /// finished. It reads Medal, which must be set before Start.
    /// </summary>
    private void SelectingTips()
    {
        List<string> list = new List<string>();
        list.Add(Tips[0]);
        if (LevelServer.SINGLETON.HasBeenFinished("map_103"))
            list.Add(Tips[1]);
        if (LevelServer.SINGLETON.HasBeenFinished("map_001"))
        {
            list.Add(Tips[2]);
            list.Add(Tips[7]);
        }
        if (ItemShopServer.SINGLETON.UnlockedItemList.Contains(ItemShopServer.SINGLETON.GetItemFromString("soot_item_untouchable")))
            list.Add(Tips[3]);
        if (ItemShopServer.SINGLETON.UnlockedItemList.Contains(ItemShopServer.SINGLETON.GetItemFromString("soot_item_reducerope")))
            list.Add(Tips[4]);
        if (LevelServer.SINGLETON.HasBeenFinished("map_101"))
        {
            list.Add(Tips[6]);
            list.Add(Tips[8]);
        }
        if (LevelServer.SINGLETON.HasBeenFinished("map_101") && Medal != GLOBALS.MEDAL_GOLD)
            list.Add(Tips[5]);
        if (LevelServer.SINGLETON.HasBeenFinished("map_200"))
        {
            list.Add(Tips[9]);
        }
        // A tip comment keeps this happy animation; GetVariableComment overwrites it when that
        // branch is chosen.
        _characterAnimation = "happy";
        _selectedTips = list.ToArray();

    }

    protected override void Update() {
        base.Update();
        // Checked every frame, so the play message is sent again on each frame while typing.
        if (!CommentAutoType.Typing) {
            Character1.SendMessage("mStopAnim", SendMessageOptions.DontRequireReceiver);
        } else {
            Character1.SendMessage("mPlayAnim", _characterAnimation, SendMessageOptions.DontRequireReceiver);
        }
    }
}
