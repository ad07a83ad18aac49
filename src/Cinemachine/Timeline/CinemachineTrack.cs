/*
 * Timeline track bound to a CinemachineBrain whose clips are CinemachineShot assets. When the
 * graph is built, it relabels each clip with the name of its resolved virtual camera. It then
 * returns a CinemachineMixer playable with one input per clip.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Cinemachine.Timeline
{
	[Serializable]
	[TrackColor(0.53f, 0, 0.08f)]
	[TrackClipType(typeof(CinemachineShot))]
	[TrackBindingType(typeof(CinemachineBrain))]
	[TrackMediaType(TimelineAsset.MediaType.Script)]
    public class CinemachineTrack : TrackAsset
    {
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            // Assign friendly-name lables to the clips
            foreach(var clip in GetClips())
            {
                var shot = clip.asset as CinemachineShot;
                var vcam = shot.VirtualCamera.Resolve(graph.GetResolver());
                // If the reference doesn't resolve in this graph, the clip keeps its current
                // label.
                if (vcam != null)
                    clip.displayName = vcam.Name;
            }

            ScriptPlayable<CinemachineMixer> mixer = ScriptPlayable<CinemachineMixer>.Create(graph, 0);
            // The mixer starts with zero inputs and is sized here to match the track's clips.
            mixer.SetInputCount(inputCount);
            return mixer;
        }
    }
}
