/*
 * Names the two content assets a Button loads: the texture shown when pressed (or checked) and the
 * texture shown otherwise.
 */
namespace Controls.FenleRia.Controls.Buttons
{
    public class ButtonResource
    {
        public ButtonResource()
        {

        }

        public ButtonResource(string pressedTexture, string unPressedTexture)
        {
            PressedTexture = pressedTexture;
            UnPressedTexture = unPressedTexture;
        }

        public string PressedTexture { get; set; }

        public string UnPressedTexture { get; set; }
    }
}
