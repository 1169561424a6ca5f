/*
 * Declares small enums for state transitions, input, weapon setup, axis directions, weapons,
 * holders and animation cycles.
 */
namespace MalbersAnimations
{
	public enum StateTransition { First, Last }
    public enum InputType { Input, Key }
    public enum WeaponSetMode { Hand,Bone,Locator,Locator_Rotation }
    public enum  InputButton { Press, Down, Up}

    public enum AxisDirection { Right, Left, Up, Down, Forward, Backward}
      

    /// <summary>
    /// This is distinct from the global WeaponType enum, which has only None, Melee and Projectile.
    /// </summary>
    public enum WeaponType
    {
        None, Melee, Bow, Spear, Pistol, Rifle
    }
    public enum WeaponHolder
    {
        None, Left, Right, Back
    }
    public enum AnimCycle
    {
        None, Loop, Repeat, PingPong
    }
}
