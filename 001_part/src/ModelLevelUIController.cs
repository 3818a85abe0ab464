/*
 * Static slot for the ModelLevelInterface implementation; null until something assigns it.
 */
using UnityEngine;

public  class ModelLevelUIController
{
    private static ModelLevelInterface modelLevelImpl;

    public static ModelLevelInterface ModelLevelImpl
    {
        get { return modelLevelImpl; }
        set { modelLevelImpl = value; }
    }
}
