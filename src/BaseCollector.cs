/*
 * Trigger area that hands entering BaseItem objects to its collect delegate.
 */
using UnityEngine;

public class BaseCollector : CollectArea<BaseItem> {

}
