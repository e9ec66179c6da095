using UnityEngine;

/// <summary>
/// Companion component of a controller that keeps a list of T for the "new" breadcrumbs; the
/// controller holds the list itself, so this carries nothing of its own.
/// </summary>
public class CrumbsSyncList<T> : MonoBehaviour
{
}
