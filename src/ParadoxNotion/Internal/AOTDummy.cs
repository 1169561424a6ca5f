/*
 * Declares, inside a nested partial class, one empty subclass for each pairing of three NodeCanvas
 * generic conditions with a fixed list of System and UnityEngine types. Each subclass names one
 * closed generic type in code. Under ahead-of-time compilation, such as Unity's IL2CPP, a closed
 * generic type cannot be created at run time unless a reference like this exists. Value types
 * especially need their own instantiation, while reference types can share code. The subclasses
 * add no members, and each name spells out its base condition and type argument.
 */
using System;
using NodeCanvas.Tasks.Conditions;
using UnityEngine;

namespace ParadoxNotion.Internal
{
    partial class AOTDummy
    {
        /// <summary>
        /// The CheckStaticCSharpEvent group has fourteen subclasses, from Vector4 through
        /// LayerMask. Unlike the other two groups, it leaves out Boolean, Single, Int32, Vector2
        /// and Vector3.
        /// </summary>
        class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_UnityEngine_Vector4 :
            NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Vector4> { }

        /// <summary>
        /// Quaternion, Keyframe, Bounds, Color and Rect are all UnityEngine structs, so each needs
        /// its own closed instantiation.
        /// </summary>
        class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_UnityEngine_Quaternion :
            NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Quaternion> { }

        class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_UnityEngine_Keyframe :
            NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Keyframe> { }

        class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_UnityEngine_Bounds :
            NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Bounds> { }

        class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_UnityEngine_Color :
            NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Color> { }

        class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_UnityEngine_Rect :
            NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Rect> { }

        /// <summary>
        /// ContactPoint and ContactPoint2D are structs, listed for 3D and 2D physics alike.
        /// </summary>
        class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_UnityEngine_ContactPoint :
            NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.ContactPoint> { }

        class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_UnityEngine_ContactPoint2D :
            NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.ContactPoint2D> { }

        /// <summary>
        /// Collision and Collision2D are classes, the only reference types in this list.
        /// </summary>
        class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_UnityEngine_Collision :
            NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Collision> { }

        class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_UnityEngine_Collision2D :
            NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Collision2D> { }

        /// <summary>
        /// RaycastHit and RaycastHit2D are structs for the 3D and 2D raycast results.
        /// </summary>
        class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_UnityEngine_RaycastHit :
            NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.RaycastHit> { }

        class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_UnityEngine_RaycastHit2D :
            NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.RaycastHit2D> { }

        /// <summary>
        /// Space is an enum, so this closes the event condition over an enum type.
        /// </summary>
        class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_UnityEngine_Space :
            NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.Space> { }

        /// <summary>
        /// LayerMask is a struct wrapping a mask value and closes the event group.
        /// </summary>
        class NodeCanvas_Tasks_Conditions_CheckStaticCSharpEvent_UnityEngine_LayerMask :
            NodeCanvas.Tasks.Conditions.CheckStaticCSharpEvent<UnityEngine.LayerMask> { }

        /// <summary>
        /// The CheckVariable group has nineteen subclasses. It covers the fourteen types of the
        /// event group plus Boolean, Single, Int32, Vector2 and Vector3, starting with the System
        /// primitives.
        /// </summary>
        class NodeCanvas_Tasks_Conditions_CheckVariable_System_Boolean :
            NodeCanvas.Tasks.Conditions.CheckVariable<System.Boolean> { }

        /// <summary>
        /// System.Single is the C# float type.
        /// </summary>
        class NodeCanvas_Tasks_Conditions_CheckVariable_System_Single :
            NodeCanvas.Tasks.Conditions.CheckVariable<System.Single> { }

        /// <summary>
        /// System.Int32 is the C# int type.
        /// </summary>
        class NodeCanvas_Tasks_Conditions_CheckVariable_System_Int32 :
            NodeCanvas.Tasks.Conditions.CheckVariable<System.Int32> { }

        /// <summary>
        /// Vector2 and Vector3 appear here and in the list group, but not in the event group.
        /// </summary>
        class NodeCanvas_Tasks_Conditions_CheckVariable_UnityEngine_Vector2 :
            NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Vector2> { }

        class NodeCanvas_Tasks_Conditions_CheckVariable_UnityEngine_Vector3 :
            NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Vector3> { }

        class NodeCanvas_Tasks_Conditions_CheckVariable_UnityEngine_Vector4 :
            NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Vector4> { }

        class NodeCanvas_Tasks_Conditions_CheckVariable_UnityEngine_Quaternion :
            NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Quaternion> { }

        class NodeCanvas_Tasks_Conditions_CheckVariable_UnityEngine_Keyframe :
            NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Keyframe> { }

        class NodeCanvas_Tasks_Conditions_CheckVariable_UnityEngine_Bounds :
            NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Bounds> { }

        class NodeCanvas_Tasks_Conditions_CheckVariable_UnityEngine_Color :
            NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Color> { }

        class NodeCanvas_Tasks_Conditions_CheckVariable_UnityEngine_Rect :
            NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Rect> { }

        class NodeCanvas_Tasks_Conditions_CheckVariable_UnityEngine_ContactPoint :
            NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.ContactPoint> { }

        class NodeCanvas_Tasks_Conditions_CheckVariable_UnityEngine_ContactPoint2D :
            NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.ContactPoint2D> { }

        /// <summary>
        /// As in the event group, the Collision types are the only reference arguments here.
        /// </summary>
        class NodeCanvas_Tasks_Conditions_CheckVariable_UnityEngine_Collision :
            NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Collision> { }

        class NodeCanvas_Tasks_Conditions_CheckVariable_UnityEngine_Collision2D :
            NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Collision2D> { }

        class NodeCanvas_Tasks_Conditions_CheckVariable_UnityEngine_RaycastHit :
            NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.RaycastHit> { }

        class NodeCanvas_Tasks_Conditions_CheckVariable_UnityEngine_RaycastHit2D :
            NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.RaycastHit2D> { }

        /// <summary>
        /// Space again gives an enum argument, this time for variable checks.
        /// </summary>
        class NodeCanvas_Tasks_Conditions_CheckVariable_UnityEngine_Space :
            NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.Space> { }

        class NodeCanvas_Tasks_Conditions_CheckVariable_UnityEngine_LayerMask :
            NodeCanvas.Tasks.Conditions.CheckVariable<UnityEngine.LayerMask> { }

        /// <summary>
        /// The ListContainsElement group repeats the same nineteen types in the same order as
        /// CheckVariable, from Boolean through LayerMask. This makes 52 subclasses in all across
        /// the three groups.
        /// </summary>
        class NodeCanvas_Tasks_Conditions_ListContainsElement_System_Boolean :
            NodeCanvas.Tasks.Conditions.ListContainsElement<System.Boolean> { }

        class NodeCanvas_Tasks_Conditions_ListContainsElement_System_Single :
            NodeCanvas.Tasks.Conditions.ListContainsElement<System.Single> { }

        class NodeCanvas_Tasks_Conditions_ListContainsElement_System_Int32 :
            NodeCanvas.Tasks.Conditions.ListContainsElement<System.Int32> { }

        class NodeCanvas_Tasks_Conditions_ListContainsElement_UnityEngine_Vector2 :
            NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Vector2> { }

        class NodeCanvas_Tasks_Conditions_ListContainsElement_UnityEngine_Vector3 :
            NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Vector3> { }

        class NodeCanvas_Tasks_Conditions_ListContainsElement_UnityEngine_Vector4 :
            NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Vector4> { }

        class NodeCanvas_Tasks_Conditions_ListContainsElement_UnityEngine_Quaternion :
            NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Quaternion> { }

        class NodeCanvas_Tasks_Conditions_ListContainsElement_UnityEngine_Keyframe :
            NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Keyframe> { }

        class NodeCanvas_Tasks_Conditions_ListContainsElement_UnityEngine_Bounds :
            NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Bounds> { }

        class NodeCanvas_Tasks_Conditions_ListContainsElement_UnityEngine_Color :
            NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Color> { }

        class NodeCanvas_Tasks_Conditions_ListContainsElement_UnityEngine_Rect :
            NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Rect> { }

        class NodeCanvas_Tasks_Conditions_ListContainsElement_UnityEngine_ContactPoint :
            NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.ContactPoint> { }

        class NodeCanvas_Tasks_Conditions_ListContainsElement_UnityEngine_ContactPoint2D :
            NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.ContactPoint2D> { }

        /// <summary>
        /// Collision and Collision2D are again the only class arguments in this group.
        /// </summary>
        class NodeCanvas_Tasks_Conditions_ListContainsElement_UnityEngine_Collision :
            NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Collision> { }

        class NodeCanvas_Tasks_Conditions_ListContainsElement_UnityEngine_Collision2D :
            NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Collision2D> { }

        class NodeCanvas_Tasks_Conditions_ListContainsElement_UnityEngine_RaycastHit :
            NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.RaycastHit> { }

        class NodeCanvas_Tasks_Conditions_ListContainsElement_UnityEngine_RaycastHit2D :
            NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.RaycastHit2D> { }

        class NodeCanvas_Tasks_Conditions_ListContainsElement_UnityEngine_Space :
            NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Space> { }

        /// <summary>
        /// LayerMask closes the last group; any new type would be added here and in the matching
        /// slots of the other groups.
        /// </summary>
        class NodeCanvas_Tasks_Conditions_ListContainsElement_UnityEngine_LayerMask :
            NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.LayerMask> { }
    }
}
