/*
 * Abstract base for game settings classes that GameSettingsManager saves and loads as XML.
 */
using System;

namespace Controls.FenleRia.Settings
{
    [Serializable]
    public abstract class GameSettings
    {
    }
}
