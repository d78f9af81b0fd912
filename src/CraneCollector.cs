/*
 * Specializes the generic CollectArea for crane items without adding behaviour.
 */
using UnityEngine;

public class CraneCollector : CollectArea<CraneItem> {

}
