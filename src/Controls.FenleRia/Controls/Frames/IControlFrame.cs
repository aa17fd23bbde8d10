/*
 * Extends the frame contract with a ButtonManager property and a method that is handed a
 * ButtonManager to load buttons.
 */
using Controls.FenleRia.Controls.Buttons;

namespace Controls.FenleRia.Controls.Frames
{
    public interface IControlFrame:IFrame
    {
        ButtonManager ButtonManager { get; }
        void LoadButtons(ButtonManager buttonManager);
    }
}
