/*
 * The game's own settings type, which adds nothing to GameSettings; its saved XML is rooted at
 * AbcGameSettings.
 */
using System;
using Controls.FenleRia.Settings;

namespace AnimalAbc.Settings
{
    [Serializable]
    public class AbcGameSettings : GameSettings
    {
    }
}
