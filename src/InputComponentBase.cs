using System;
using UnityEngine;

/// <summary>
/// Base class for all input components
/// </summary>
public abstract class InputComponentBase : GameComponentBase {
    public bool IsActive { get; private set; }
    public Action TapHandler { get; private set; }

    protected InputComponentBase () {
    }

    /// <summary>
    /// Switches this input component on and off
    /// </summary>
    /// <param name="isActive">If true, the input component will be on, else it will be off</param>
    public void SetActive (bool isActive) {
        IsActive = isActive;
    }

    /// <summary>
    /// Sets our tap delegate
    /// </summary>
    /// <param name="tapHandler">Action to perform upon a single tap</param>
    public void SetTapHandler (Action tapHandler) {
        TapHandler = tapHandler;
    }

    /// <summary>
    /// Checks whether we can update this input component
    /// </summary>
    protected override bool CanUpdate () {
        // Both this component's own switch and the global gameplay state must be on before a frame
        // is processed.
        return IsActive && Context.Me.IsGameplayActive ();
    }

    /// <summary>
    /// Checks whether there is no touch done by user
    /// </summary>
    public virtual bool IsNoTouchPresent () {
        return false;
    }

    /// <summary>
    /// Checks whether there's only one finger touching the screen
    /// </summary>
    public virtual bool IsOnlyOneTouchPresent () {
        return false;
    }

    /// <summary>
    /// Checks whether there are two or more fingers touching the screen
    /// </summary>
    public virtual bool IsMoreThanOneTouchPresent () {
        return false;
    }
}
