/*
 * Button type with no added members, used as the view of ResumeButtonMediator.
 */
using CalsaLio.Strange;

namespace CalsaLio.GameplayUI
{
    public class ResumeButton : HButton
    {
    }
}
