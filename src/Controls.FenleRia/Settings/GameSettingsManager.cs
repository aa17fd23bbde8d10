/*
 * Saves a settings object as settings.xml in the user's application-data folder and reads it back.
 * Any I/O or XML error inside the try blocks is printed to the console rather than thrown.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Controls.FenleRia.Settings
{
    public static class GameSettingsManager
    {
        public static void SaveGameSettings(GameSettings gameSettings)
        {
            try
            {
                // Serializing by the runtime type writes the subclass's own fields. XmlSerializer
                // needs that type to be public with a parameterless constructor.
                var xmlSerializer = new XmlSerializer(gameSettings.GetType());
                var path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // FileMode.Create truncates an existing file, so a shorter document leaves no
                // trailing old content.
                using (var file = new FileStream(Path.Combine(path, "settings.xml"), FileMode.Create))
                {
                    xmlSerializer.Serialize(file, gameSettings);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        public static GameSettings LoadGameSettings(Type gameSttings)
        {
            // Created before the try, so a type without a parameterless constructor, or one not
            // derived from GameSettings, throws to the caller. Otherwise this default is returned
            // when no file exists or reading fails.
            var gameSettings = (GameSettings) Activator.CreateInstance(gameSttings);

            try
            {
                var path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                if (Directory.Exists(path))
                {
                    var fileName = Path.Combine(path, "settings.xml");

                    if (File.Exists(fileName))
                    {
                        var xmlSerializer = new XmlSerializer(gameSttings);

                        using (var file = new FileStream(fileName, FileMode.OpenOrCreate))
                        {
                            gameSettings = (GameSettings) xmlSerializer.Deserialize(file);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return gameSettings;
        }
    }
}
