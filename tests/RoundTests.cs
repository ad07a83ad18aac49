/*
 * Plays Keep Jumping rounds through GameRun's scripted commands ("tap", "wait", "click", each
 * returning printed output) and asserts what the scene shows afterwards: the generated path, the
 * start and tutorial, jumps and their scoring, gems, recycled platforms, the fall, skins and
 * sound. The later tests call the underlying rules directly: difficulty steps, the respawn
 * position, and the audio player's effect sources and switches. The helpers read live scene state.
 * Path and IsCell locate cells by layer and position, Text reads UI labels, and Sfx reads the
 * audio player's private source array by reflection. Play is the shared driver, and its `tapped`
 * field carries the last ring tapped from one Play call to the next within a test.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using CalsaLio.API;
using CalsaLio.Audio.API;
using CalsaLio.Audio.Implementation;
using CalsaLio.Core.Signals;
using CalsaLio.Economy;
using CalsaLio.GameplayUI.Currency;
using CalsaLio.GameplayUI.Score;
using CalsaLio.Score;
using H.Games.KeepJumping.Cameras;
using H.Games.KeepJumping.Controllers;
using H.Games.KeepJumping.Enums;
using H.Games.KeepJumping.Platforms;
using H.Games.KeepJumping.Player;
using H.Games.KeepJumping.Tutorial;
using H.Games.KeepJumping.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// One round from the first tap to the fall, played through the example host; then the rules
    /// the round rests on. With seed 1 the startup path is a run of five cells, two gap cells and
    /// a second run of five, so the first ring is at z 4 and the second at z 11.
    /// </summary>
    public class RoundTests
    {
        /// <summary>Where the last ring the player tapped at stood (rings are pooled and move on).</summary>
        private Vector3 tapped = Vector3.down;

        private static PlayerBehaviour Player => GameMaster.Player;
        private static Vector3 At => Player.transform.position;
        /// <summary>
        /// Reads the score from the model GameRun resolves, so it reflects points as soon as they
        /// are added, before any view updates.
        /// </summary>
        private static int Score => GameRun.Get<IScoreModel>().CurrentScore;

        /// <summary>
        /// Every Platform whose GameObject layer matches the id LayerConverter gives for the layer;
        /// Platform cells by default, LayerType.Gap for gap cells.
        /// </summary>
        private static Platform[] Path(LayerType layer = LayerType.Platform) => Object.FindObjectsOfType<Platform>()
            .Where(p => p.gameObject.layer == LayerConverter.GetLayerId(layer)).ToArray();

        /// <summary>
        /// A squared distance under 0.01 means within 0.1 units, with y included, so a cell that is
        /// still rising or sinking does not match its grid position.
        /// </summary>
        private static bool IsCell(Vector3 position, LayerType layer) => Path(layer).Any(p => (p.transform.position - position).sqrMagnitude < 0.01f);

        /// <summary>
        /// First throws if no Text of that name is in the scene, which fails the test at that
        /// point.
        /// </summary>
        private static string Text(string objectName) => Object.FindObjectsOfType<Text>().First(t => t.name == objectName).text;

        /// <summary>The audio player's effect sources, which HApi.PlaySfx hands out.</summary>
        private static AudioSource[] SfxSources => (AudioSource[])typeof(AudioPlayerModel)
            .GetField("sfxSources", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameRun.Get<IAudioPlayerModel>());

        /// <summary>Clip names the audio player's effect sources play.</summary>
        private static string[] Sfx() => SfxSources.Where(s => s != null && s.isPlaying).Select(s => s.clip.name).ToArray();

        /// <summary>
        /// Runs frames, tapping once at each ring the player comes within reach of (the player's
        /// timing), until the time is up or the condition holds; returns what was printed.
        /// </summary>
        private string Play(float seconds, Func<bool> until = null, float reach = 0.07f)
        {
            var output = new StringBuilder();
            // The cap is seconds * 30 steps; the condition is checked before each step, so Play
            // does nothing if it already holds.
            for (int frame = 0; frame < seconds * 30 && !(until?.Invoke() ?? false); frame++)
            {
                // The ring at the last tapped position is skipped so one ring gets one tap even
                // while the player stays within reach; a larger reach makes the tap come earlier
                // on the approach.
                var ring = Object.FindObjectsOfType<JumpRing>().FirstOrDefault(r => r.transform.position != tapped && Vector3.Distance(r.transform.position, At) < reach);
                // With no ring in reach, `tapped` keeps its value so the next call still skips
                // that ring.
                tapped = ring != null ? ring.transform.position : tapped;
                // Each step is either one tap or a 0.01 s wait, and the host's printed output is
                // collected for the check below.
                output.Append(GameRun.Run(ring != null ? "tap" : "wait 0.01"));
            }
            // Any exception the host printed fails the test, with the full output as the message.
            Assert.False(output.ToString().Contains("Exception"), output.ToString());
            return output.ToString();
        }

        /// <summary>Starts the round and jumps the first gap, the tutorial's.</summary>
        private void StartAndJumpTheFirstGap()
        {
            GameRun.Start();
            // The one-second wait lets the player land before the tap that starts the round.
            GameRun.Run("wait 1", "tap");
            // The first ring is at z 4, the gap cells at z 5 and 6, and the next run starts at z
            // 7, so z above 7.5 means the player has landed past the gap.
            Play(6, () => At.z > 7.5f);
        }

        // ---- the jobs ----

        [Fact]
        public void LevelGeneration_StartupRunIsStraight_ThenRunsZigzagWithARingBeforeEachTwoCellGap()
        {
            GameRun.Start();
            // Before any further spawning there are ten cells, at z 0 to 9 on x 0, and the layer
            // string shows where the two gap cells fall among them.
            var startup = Path().Concat(Path(LayerType.Gap)).OrderBy(p => p.transform.position.z).ToArray();
            Assert.Equal(Enumerable.Range(0, 10).Select(z => new Vector3(0, 0, z)), startup.Select(p => p.transform.position));
            Assert.Equal("PPPPPGGPPP", string.Concat(startup.Select(p => p.gameObject.layer == LayerConverter.GetLayerId(LayerType.Gap) ? 'G' : 'P')));

            // 80 more cells give 90 in all; the two-second wait lets them settle at their
            // positions.
            GameMaster.LevelGenerator.Spawn(80);
            GameRun.Run("wait 2");
            // Every step adds exactly 1 to x or to z, so x + z is a cell's index along the path;
            // for example, (0,0,9) sorts before (1,0,9), whose sum is 10.
            var cells = Path().Concat(Path(LayerType.Gap)).Select(p => p.transform.position).OrderBy(p => p.x + p.z).ToArray();
            Assert.Equal(90, cells.Length);
            for (int i = 1; i < cells.Length; i++)
            {
                var step = cells[i] - cells[i - 1];
                // The step is read as (x, z), so Vector2.up is one cell along +z and Vector2.right
                // one cell along +x.
                Assert.True(new Vector2(step.x, step.z) == Vector2.up || new Vector2(step.x, step.z) == Vector2.right, "the path only advances on +x or +z");
            }
            // At least one cell with x above 0 shows that the path turned at least once.
            Assert.Contains(cells, c => c.x > 0);
            var rings = Object.FindObjectsOfType<JumpRing>().Select(r => r.transform.position).ToArray();
            // A take-off cell is a platform followed by a gap; the i + 2 bound keeps the second
            // gap cell inside the array for the next check.
            var takeOffs = cells.Where((c, i) => i + 2 < cells.Length && IsCell(c, LayerType.Platform) && IsCell(cells[i + 1], LayerType.Gap)).ToArray();
            // Rings stand exactly on the take-off cells, one ring per take-off cell.
            Assert.Equal(takeOffs.OrderBy(c => c.x + c.z), rings.OrderBy(c => c.x + c.z));
            // The cell two after each take-off is also a gap, so every gap is two cells long.
            Assert.All(takeOffs, c => Assert.True(IsCell(cells[Array.IndexOf(cells, c) + 2], LayerType.Gap)));
            // Gems wait for their platform to rise; none on the first cells or on a take-off cell.
            var gems = Object.FindObjectsOfType<Gem>().Select(g => g.transform.position).ToArray();
            Assert.NotEmpty(gems);
            // Every gem is past x + z of 10, is not at a ring position, and sits on a platform
            // cell.
            Assert.All(gems, g => Assert.True(g.x + g.z > 10 && !rings.Contains(g) && IsCell(g, LayerType.Platform)));
        }

        [Fact]
        public void RoundStart_FirstTapDispatchesGameStart_ThePlayerDropsInAndWalks_LaterTapsAreIgnoredUntilTheRing()
        {
            GameRun.Start();
            // Right after Start the view sits more than 5 units above the player's transform.
            Assert.True(Player.View.transform.localPosition.y > 5, "the player drops in from above");
            int started = 0;
            GameRun.Get<GameStartSignal>().AddListener(() => started++);
            GameRun.Run("wait 1.5");
            Assert.True(Player.IsSpawned);
            Assert.Equal(Vector3.zero, Player.View.transform.localPosition);
            Assert.Equal("TAP ANYWHERE TO START", Text("TutorialText"));

            // The first tap dispatches GameStartSignal once, and half a second later the player
            // has walked between 0.5 and 1.5 along z.
            GameRun.Run("tap", "wait 0.5");
            Assert.Equal(1, started);
            Assert.True(GameRun.Master.IsInGameplay);
            Assert.InRange(At.z, 0.5f, 1.5f);

            // A tap away from a ring dispatches no second start, plays no PlayerTap sound, leaves
            // the view on the ground and does not stop the walk.
            GameRun.Run("tap", "wait 0.5");
            Assert.Equal(1, started);
            Assert.DoesNotContain(Sfx(), c => c.StartsWith("PlayerTap"));
            Assert.InRange(At.z, 1.5f, 2.5f);
            Assert.Equal(0f, Player.View.transform.localPosition.y);
        }

        [Fact]
        public void WalkingAndTurning_ThePlayerFollowsThePathRound_TheCornerWithTheCamera_AndSpeedsUp()
        {
            StartAndJumpTheFirstGap();
            var camera = Object.FindObjectOfType<CameraFollow>().transform;
            Assert.Equal(0f, camera.eulerAngles.y);

            // Play runs until IsRight turns false, which this test takes as the turn; the rounded
            // position is then the corner cell, with a platform next along +x.
            Play(20, () => !Player.Movement.IsRight);
            var corner = new Vector3(Mathf.Round(At.x), At.y, Mathf.Round(At.z));
            Assert.True(IsCell(corner + Vector3.right, LayerType.Platform));
            Assert.Contains(Sfx(), c => c.StartsWith("Turn"));
            // Half a second finishes the turn: the player and the camera both face yaw 90, z stays
            // at the corner's, and x grows.
            Play(0.5f);
            Assert.Equal(90f, Player.transform.eulerAngles.y, 2);
            Assert.Equal(90f, camera.eulerAngles.y, 2);
            Assert.Equal(corner.z, At.z);
            Assert.True(At.x > corner.x);
            Assert.False(Player.IsDead);
            // Speed is now at least 0.1 above MinSpeed and no higher than MaxSpeed.
            Assert.InRange(Player.Movement.Speed, GameMaster.Difficulty.MinSpeed + 0.1f, GameMaster.Difficulty.MaxSpeed);
        }

        [Theory]
        [InlineData(0.09f, "+3 PERFECT", 3)]
        [InlineData(0.24f, "+2 GREAT", 2)]
        [InlineData(0.45f, null, 1)]
        public void JumpAndScoring_ATapNearTheRingJumpsTheGap_TheTimingGivesThePopupAndThePoints(float reach, string popup, int points)
        {
            StartAndJumpTheFirstGap();
            // The tutorial jump has already scored 3 by the time the player lands past the first
            // gap.
            Assert.Equal(3, Score);
            Assert.Equal("3", Text(nameof(CurrentScoreView)));

            // Play stops once a ring past z 10 has been tapped, which is the second ring, at z 11;
            // `reach` decides how early that tap comes and so which rating it gets.
            Play(6, () => tapped.z > 10, reach);
            Assert.Equal(popup, Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.name == "PopupLabel(Clone)")?.text);
            // The landing past the gap adds the first point at once, then one every 0.1 s.
            Play(2, () => Score > 3);
            // The landing lies between z 13.5 and 14, past the gap after the second ring, and adds
            // the first point, giving 4.
            Assert.InRange(At.z, 13.5f, 14f);
            Assert.Equal(4, Score);
            Play(0.3f);
            Assert.False(Player.IsDead);
            // The rest of the bonus arrives within 0.3 s: PERFECT ends at 6, GREAT at 5, and an
            // unrated jump stays at 4.
            Assert.Equal(3 + points, Score);
            Assert.Equal((3 + points).ToString(), Text(nameof(CurrentScoreView)));
        }

        /// <summary>A jump that falls short pays no bonus, and none is left for the walking steps after a continue.</summary>
        [Fact]
        public void JumpAndScoring_AnEarlyTapFallsIntoTheGap_AndAfterAContinueWalkingStepsScoreNothing()
        {
            StartAndJumpTheFirstGap();
            // A reach of 0.6 taps so early that the jump lands in the gap; the fall adds nothing
            // to the 3.
            Play(6, () => Player.IsDead, reach: 0.6f);
            Assert.Equal(3, Score);

            // A continue revives the player, who then walks on after the tap; the score stays at 3
            // because those steps pay nothing.
            GameRun.Run("wait 2", "click ContinueButton", "wait 1.5", "tap", "wait 2");
            Assert.False(Player.IsDead);
            Assert.Equal(3, Score);
        }

        [Fact]
        public void Tutorial_TheFirstRingSlowsTimeAndPromptsTheJump_TheEndMarkerSavesTheTutorialFlag()
        {
            GameRun.Start();
            int finished = 0;
            GameRun.Master.FinishTutorial += () => finished++;
            // Three seconds after the starting tap the player is stopped on the first ring at z 4,
            // time runs at 0.3 and the jump prompt is showing.
            GameRun.Run("wait 1", "tap", "wait 3");
            Assert.Equal(0.3f, Time.timeScale);
            Assert.Equal(new Vector3(0, 0, 4), At);
            Assert.Equal("TAP ANYWHERE TO JUMP", Text("TutorialText"));
            GameRun.Run("wait 2");
            Assert.Equal(new Vector3(0, 0, 4), At);
            // The tutorial flag is not saved while the prompt is waiting.
            Assert.Equal(0, PlayerPrefs.GetInt("Tutorial", 0));

            // The jump tap restores normal time and removes the TutorialBehaviour; FinishTutorial
            // fires and the flag is saved as 1 only after the landing.
            GameRun.Run("tap", "wait 0.6");
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(Object.FindObjectOfType<TutorialBehaviour>());
            GameRun.Run("wait 1.5");
            Assert.Equal(1, finished);
            Assert.Equal(1, PlayerPrefs.GetInt("Tutorial", 0));

            // The second ring, at z 11, slows nothing, so the slowdown belongs to the tutorial
            // only.
            Play(5, () => tapped.z > 10);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void GemPickup_AddsOneSoftCurrency_ShownByTheView_AndTheGemLeavesThroughThePool()
        {
            StartAndJumpTheFirstGap();
            Gem gem = null;
            // Play walks on until a gem is within 0.8 of the player; the gem is captured so it can
            // still be inspected after it is released.
            Play(30, () => (gem = Object.FindObjectsOfType<Gem>().FirstOrDefault(g => Vector3.Distance(g.transform.position, At) < 0.8f)) != null);
            Assert.NotNull(gem);
            Assert.Equal(0, HApi.GetSoftCurrency());

            // The pickup adds exactly one unit of soft currency, updates the view, and plays a
            // Collect sound.
            Play(1, () => HApi.GetSoftCurrency() > 0);
            Assert.Equal(1, HApi.GetSoftCurrency());
            Assert.Equal("1", Text(nameof(SoftCurrencyView)));
            Assert.Contains(Sfx(), c => c.StartsWith("Collect"));
            // 0.7 s later the gem is deactivated, which is how the pool takes it back, and the
            // balance has not changed.
            Play(0.7f);
            Assert.False(gem.gameObject.activeSelf);
            Assert.Equal(1, HApi.GetSoftCurrency());
        }

        [Fact]
        public void PlatformsRiseAheadAndSinkBehind_AndAReusedPlatformBringsNoRingBack()
        {
            StartAndJumpTheFirstGap();
            // x + z is the player's progress along the path, comparable with a cell's index.
            float progress() => At.x + At.z;
            Platform rising = null;
            // Finds a platform ahead of the player that is still more than 5 below PlatformHeight,
            // so its rise can be measured.
            Play(3, () => (rising = Path().FirstOrDefault(p => p.transform.position.y < GameMaster.LevelGenerator.PlatformHeight - 5 && p.transform.position.x + p.transform.position.z > progress())) != null);
            float from = rising.transform.position.y;
            Play(1.2f);
            Assert.True(rising.transform.position.y > from + 5);
            // After 1.2 s it has risen more than 5 and stands at a whole-number height, so it has
            // settled.
            Assert.Equal(Mathf.Round(rising.transform.position.y), rising.transform.position.y);

            Play(12);
            Assert.False(Player.IsDead);
            // After 12 more seconds no cell is more than 10 cells behind, and every ring still has
            // a gap next along +z or +x, so reused platforms bring back no rings.
            Assert.DoesNotContain(Path().Concat(Path(LayerType.Gap)), p => p.transform.position.x + p.transform.position.z < progress() - 10);
            Assert.All(Object.FindObjectsOfType<JumpRing>(), r =>
                Assert.True(IsCell(r.transform.position + Vector3.forward, LayerType.Gap) || IsCell(r.transform.position + Vector3.right, LayerType.Gap),
                    "a ring stands only before a gap, not at " + r.transform.position));
        }

        [Fact]
        public void FallAndLoss_WalkingPastTheRingKillsThePlayer_TheLossIsReportedThroughHApiAfterTheDelay()
        {
            StartAndJumpTheFirstGap();
            int lost = 0;
            GameRun.Get<GameLostSignal>().AddListener(() => lost++);

            // A reach of 0 never taps, so the player walks past the second ring and dies on the
            // first gap cell, z 12, with the respawn set past the gap at z 14.
            Play(5, () => Player.IsDead, reach: 0);
            Assert.Equal(new Vector3(0, 0, 12), At);
            Assert.Equal(new Vector3(0, 0, 14), Player.Movement.RespawnPosition);
            Assert.Contains(Sfx(), c => c.StartsWith("Kill"));
            // GameLostSignal has not fired 0.9 s into the fall and has fired once by 1.1 s, when
            // gameplay ends and time stops.
            GameRun.Run("wait 0.9");
            Assert.Equal(0, lost);
            Assert.True(Player.View.transform.position.y < -1, "the player falls");

            GameRun.Run("wait 0.2");
            Assert.Equal(1, lost);
            Assert.Equal(3, Score);
            Assert.False(GameRun.Master.IsInGameplay);
            Assert.Equal(0f, Time.timeScale);
        }

        [Fact]
        public void Skins_ThePlayerWearsTheActiveCubesSkinFromTheStart_AnUnknownOneFallsBackToTheDefault()
        {
            GameRun.Start();
            var signal = GameRun.Get<CustomizationItemActivatedSignal>();
            // An item in the Trails category leaves the cube as it is; a Cubes item takes effect
            // only from the next start.
            signal.Dispatch(new CustomizationID("Trails", "CubeRed"));
            Assert.Equal("CubeWhite(Clone)", Player.View.name);
            signal.Dispatch(new CustomizationID("Cubes", "CubeRed"));

            // keepData keeps the activated skin, so the new round starts in CubeRed, with the old
            // view replaced rather than added to.
            GameRun.Start(keepData: true);
            Assert.Equal("CubeRed(Clone)", Player.View.name);
            Assert.Single(Player.GetComponentsInChildren<MeshRenderer>());

            // CubeGold cannot be shown, so the view falls back to CubeWhite, again with a single
            // renderer.
            GameRun.Get<CustomizationItemActivatedSignal>().Dispatch(new CustomizationID("Cubes", "CubeGold"));
            GameRun.Run("wait 0.1");
            Assert.Equal("CubeWhite(Clone)", Player.View.name);
            Assert.Single(Player.GetComponentsInChildren<MeshRenderer>());
        }

        [Fact]
        public void Sound_EffectsGoThroughHApiToTheAudioPlayer_TheGameplayMusicPlays()
        {
            GameRun.Start();
            var music = Object.FindObjectsOfType<AudioSource>().First(s => s.name == "GameplayMusic");
            Assert.True(music.isPlaying);
            Assert.Equal("GameplayMusic", music.clip.name);

            // The second tap is the one at the first ring; it plays only PlayerTap1, at half
            // volume.
            GameRun.Run("wait 1", "tap", "wait 3", "tap");
            Assert.Equal(new[] { "PlayerTap1" }, Sfx());
            var tap = Object.FindObjectsOfType<AudioSource>().First(s => s.isPlaying && s.clip.name == "PlayerTap1");
            Assert.Equal(0.5f, tap.volume);
            GameRun.Run("wait 0.6");
            // Jump1 has not started 0.6 s after the tap and has started by 0.8 s.
            Assert.DoesNotContain("Jump1", Sfx());
            GameRun.Run("wait 0.2");
            Assert.Contains("Jump1", Sfx());
        }

        // ---- the rules ----

        [Theory]
        [InlineData(20, 0)]
        [InlineData(21, 1)]
        [InlineData(120, 1)]
        public void IncreaseDifficulty_StepsOnceTheFirstLevelsDurationIsSpawnedPastTheStartupRun_AndStopsAtTheLast(int cells, int expectedLevel)
        {
            GameRun.Start();
            var levels = GameMaster.Difficulty.DifficultyLevels;
            // Each loop spawns one cell and then evaluates the difficulty: 20 cells keep level 0,
            // the 21st moves to level 1, and 120 still end on level 1.
            for (int i = 0; i < cells; i++)
            {
                GameMaster.LevelGenerator.Spawn(1);
                GameMaster.LevelGenerator.IncreaseDifficulty();
            }
            Assert.Same(levels[expectedLevel], GameMaster.LevelGenerator.CurrentDifficultyLevel);
        }

        /// <summary>
        /// Calls the private SetPositionAfterDeath through reflection with a death position and
        /// returns the position it gives.
        /// </summary>
        private static Vector3 PositionAfterDeath(Vector3 at) => (Vector3)typeof(PlayerMovement)
            .GetMethod("SetPositionAfterDeath", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Player.Movement, new object[] { at });

        [Theory]
        [InlineData(6, 7)]
        [InlineData(5, 7)]
        public void PositionAfterDeath_OnAStraightPath_IsTheCellAheadOrPastTheGap(int deathZ, int expectedZ)
        {
            GameRun.Start();
            // Deaths at z 6 and z 5, the two gap cells, both respawn at z 7, the first cell past
            // the gap.
            Assert.Equal(new Vector3(0, 0, expectedZ), PositionAfterDeath(new Vector3(0, 0, deathZ)));
        }

        [Theory]
        [InlineData(1, false, 0)]
        [InlineData(1, true, 1)]
        [InlineData(3, false, 0)]
        [InlineData(3, true, 1)]
        public void PositionAfterDeath_PastACorner_IsTheCornerUntilItSinks_ThenTheCellAfterIt(int pastCorner, bool cornerSinking, int expectedX)
        {
            GameRun.Start();
            GameMaster.LevelGenerator.Spawn(40);
            GameRun.Run("wait 2");
            // A corner is a platform with a platform next along +x and no cell of either kind next
            // along +z.
            var corner = Path().Select(p => p.transform.position).First(c => IsCell(c + Vector3.right, LayerType.Platform)
                && !IsCell(c + Vector3.forward, LayerType.Platform) && !IsCell(c + Vector3.forward, LayerType.Gap));
            // OnMakeStep at that point marks the corner as stepped past, which is what makes it
            // sink in this test.
            if (cornerSinking) Player.Movement.OnMakeStep(corner + new Vector3(0.5f, 0, 0.5f));

            // One or three cells past the corner on +z gives the corner itself, or the cell after
            // it on +x once it is sinking.
            Assert.Equal(corner + Vector3.right * expectedX, PositionAfterDeath(corner + Vector3.forward * pastCorner));
        }

        [Fact]
        public void AudioPlayer_TakesItsEightEffectSourcesInTurn_AndStartsNoneWhileSoundIsOff()
        {
            GameRun.Start();
            var player = GameRun.Get<IAudioPlayerModel>();
            var clip = AudioClip.Create("Beep", 1, 1, 44100, false);
            // Nine calls on eight sources: eight distinct sources are used, and the ninth call
            // reuses the first.
            var sources = Enumerable.Range(0, 9).Select(i => player.PlaySfx(clip)).ToArray();
            Assert.Equal(8, sources.Distinct().Count());
            Assert.Same(sources[0], sources[8]);
            Assert.All(sources, s => Assert.True(s.isPlaying));

            // Sound is switched off only through the saved preference, so a restart with kept data
            // is needed to read it.
            PlayerPrefs.SetInt("CalsaLio.Audio.sound", 0);
            PlayerPrefs.Save();
            GameRun.Start(keepData: true);
            // With sound off, the source still receives the clip but is not started.
            var silent = GameRun.Get<IAudioPlayerModel>().PlaySfx(clip);
            Assert.Same(clip, silent.clip);
            Assert.False(silent.isPlaying);
        }

        [Fact]
        public void AudioPlayer_MusicIsMutedWhileTheMusicSwitchIsOff_AndOnlyASavedSwitchLasts()
        {
            GameRun.Start();
            var settings = GameRun.Get<IAudioSettingsModel>();
            var music = GameRun.Get<IAudioPlayerModel>().PlayMusic(AudioClip.Create("Song", 1, 1, 44100, false));
            Assert.True(music.isPlaying && !music.mute && music.loop);

            // Switching music off mutes the source without stopping it, and switching it back on
            // unmutes it.
            settings.SwitchMusic(false, false);
            Assert.True(music.mute && music.isPlaying);
            settings.SwitchMusic(true, false);
            Assert.False(music.mute);
            settings.SwitchMusic(false, false);

            // An unsaved switch is lost on restart; only the second argument, true, makes it
            // persist, after which newly played music starts muted.
            GameRun.Start(keepData: true);
            Assert.True(GameRun.Get<IAudioSettingsModel>().MusicEnabled);
            GameRun.Get<IAudioSettingsModel>().SwitchMusic(false, true);
            GameRun.Start(keepData: true);
            Assert.False(GameRun.Get<IAudioSettingsModel>().MusicEnabled);
            Assert.True(GameRun.Get<IAudioPlayerModel>().PlayMusic(AudioClip.Create("Song", 1, 1, 44100, false)).mute);
        }
    }
}
