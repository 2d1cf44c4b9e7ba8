using UnityEngine;

/// <summary>
/// Marks a scene that runs the story; MainMenuManager only checks whether one is present, and a
/// first launch with one present gets no gift team.
/// </summary>
public class StoryManager : MonoBehaviour {
}
