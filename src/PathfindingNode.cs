using UnityEngine;

/*
 *  PathfindingNode.cs
 *
 *  A point of the road: cars head for it, then take Next, or ActionNext when their action is set
 */
public class PathfindingNode : MonoBehaviour
{
    public PathfindingNode Next;
    public PathfindingNode ActionNext;
    // Cars wait here while another car heads for the node they would take
    public bool stop = false;
    // The first entry point a car meets is where its colour fades on each return
    public bool IsEntryPoint = false;
    // Exit colour name (YELLOW, RED, BLUE or GREEN), compared with Car.color
    public string Color = string.Empty;
}
