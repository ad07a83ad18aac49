/*
 * Best-score view type with no added members, bound to its own mediator.
 */
using CalsaLio.Score;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace CalsaLio.GameplayUI.Score
{
    public class GameplayBestScoreView : BestScoreView
    {
    }
}
