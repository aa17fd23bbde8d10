/*
 * Holds one quiz entry, made of its image and sound paths, its letter, and an Index that the quiz
 * manager rewrites to the entry's shuffled position.
 */
namespace AnimalAbc.AbcClasses.AbcExamine
{
    public class LetterResource
    {
        public LetterResource(string letterImage, string letterSound, char letter, int index)
        {
            LetterImage = letterImage;
            LetterSound = letterSound;
            Letter = letter;
            Index = index;
        }

        public string LetterImage { get; set; }
        public string LetterSound { get; set; }
        public char Letter { get; set; }
        public int Index { get; set; }
    }
}
