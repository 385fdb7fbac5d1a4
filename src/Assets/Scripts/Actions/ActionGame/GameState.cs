/*
 * Base for game states. A state is switched through its Active property, which calls OnActive or
 * OnDeactive only when the value actually changes, so setting the same value twice runs nothing.
 */
using UnityEngine;
using System;
using P8Core;
using P8Core.Localization;
using P8Core.P8Input;

public abstract class GameState : MonoBehaviour
{
    private static char PARAMS_SEPARATOR = ',';

    public GameState NextState;

    private bool _active = false;

    protected abstract void OnActive();
    protected abstract void OnDeactive();

    public abstract void OnUpdate();

    public virtual IGameStateManager GameStateManager { get; set; }

    public virtual string Name
    {
        get
        {
            return this.ToString();
        }
    }

    /// <summary>
    /// Returns the first comma-separated token, trimmed, e.g. "GS_Win , x" gives "GS_Win".
    /// </summary>
    public static string GameStateNameFromParams(string args)
    {
        string[] split = args.Split(PARAMS_SEPARATOR);
        return split[0].Trim();
    }

    public bool Active
    {
        get
        {
            return _active;
        }

        set
        {
            if (_active != value)
            {
                _active = value;
                if (!value)
                    OnDeactive();
                else
                    OnActive();
            }
        }
    }
}
