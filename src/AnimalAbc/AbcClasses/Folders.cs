/*
 * Path prefixes for content; the trailing backslash lets a name be appended directly.
 */
namespace AnimalAbc.AbcClasses
{
    public static class Folders
    {
        public const string ImageFolder = @"Images\";
        public const string SoundFolder = @"Sounds\";
    }
}
