/*
 * Empty abstract MonoBehaviour base with no members of its own.
 */
using UnityEngine;
using DG.Tweening;

public abstract class PUiBase : MonoBehaviour {}
