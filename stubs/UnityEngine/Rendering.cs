// Stand-in for UnityEngine's rendering and sound components, UnityEngine.UI and UnityEngine.Events.
// Nothing is drawn or heard: values are kept for the player's screen, and sounds are printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A blank, named placeholder: this project ships no art.</summary>
    public class Sprite : Object
    {
    }

    public class ScriptableObject : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public string sortingLayerName = "Default";
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    /// <summary>No sound device here: playing prints the source's name.</summary>
    public class AudioSource : Behaviour
    {
        public void Play()
        {
            Host.Print("Sound: " + name);
        }

        public void PlayDelayed(float delay)
        {
            Host.Run(null, PlayAfter(delay));
        }

        IEnumerator PlayAfter(float delay)
        {
            yield return new WaitForSeconds(delay);
            Play();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);

        public void Invoke()
        {
            foreach (var call in calls.ToList())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0, T1>
    {
        readonly List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();

        public void AddListener(UnityAction<T0, T1> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => calls.Remove(call);

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (var call in calls.ToList())
            {
                call(arg0, arg1);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position;

        /// <summary>
        /// This stub ignores the event system argument, whereas Unity's PointerEventData keeps it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        public int pixelDragThreshold = 10;

        void OnEnable()
        {
            current = this;
        }

        /// <summary>Every active Graphic whose rect (anchoredPosition, plus or minus half its sizeDelta) holds the pointer.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // Unlike Unity, which asks each raycaster and sorts the hits front to back, this stub
            // tests every active Graphic by its rect alone, with no sorting and no raycastTarget
            // check.
            foreach (var g in Host.Active<UI.Graphic>())
            {
                if (g.transform is RectTransform r && Math.Abs(eventData.position.x - r.anchoredPosition.x) <= r.sizeDelta.x / 2 && Math.Abs(eventData.position.y - r.anchoredPosition.y) <= r.sizeDelta.y / 2)
                {
                    raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
                }
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    /// <summary>Routes to the active platform, which PlayGamesPlatform.Activate sets.</summary>
    public static class Social
    {
        /// <summary>
        /// In this stub it is null until something sets it, so each member below throws until then;
        /// Unity's Social.Active falls back to a default platform.
        /// </summary>
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}
