/*
 * Button type with no added members, used as the view of QuitButtonMediator.
 */
using CalsaLio.Quit;
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI
{
    public class QuitButton : HButton
    {
    }
}
