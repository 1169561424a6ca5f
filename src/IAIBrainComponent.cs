/*
 * Declares a callback for a found action and a way to list game components.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IAIBrainComponent
{        
    void OnActionFound(AIActionBase action);    
    List<GameComponentBase> GetComponents();
}
