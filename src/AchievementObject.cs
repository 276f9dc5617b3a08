/*
 * Tags a scene object with the ID that achievement entries match against.
 */
using UnityEngine;

public class AchievementObject : MonoBehaviour
{
    public string achievementId;
}
