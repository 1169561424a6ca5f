/// <summary>
/// An empty entity component with only a parameterless constructor and no data.
/// </summary>
public class EntityDebugInfoComponent : EntityComponentBase
{
    #region Member Variables



    #endregion

    #region Main Methods

    public EntityDebugInfoComponent()
    {

    }

    #endregion
}
