/*
 * Debug view for one pathfinding node: for each outgoing edge it converts both node positions to
 * 3D through the positioning service and draws a line between them, blue for Inter edges and white
 * for the rest.
 */
using System;
using UnityEngine;
using Cyrotor.Unity.Framework;
using System.Collections.Generic;

public class PathfindingNodeDebuggerBehavior : Behaviour
{
    public PathFindingNode Node;

    public IGlobalPositionningService PositionningService;

    public void OnDrawGizmos() {
        // Node and PositionningService must both be assigned before gizmos are drawn, as neither
        // is checked for null.
        List<PathFindingEdge> edges = this.Node.Edges;
        for (int i = 0; i < edges.Count; i++)
        {
            PathFindingEdge edge = edges[i];
            var srcPos = this.PositionningService.Get3DPosition(this.Node.Position);
            var dstPos = this.PositionningService.Get3DPosition(edge.Destination.Position);
            // Both ends are raised by 1.1 units so the lines sit above the surface at the node
            // positions.
            srcPos.y += 1.1f;
            dstPos.y += 1.1f;
            Debug.DrawLine(srcPos, dstPos, edge.Type != PathFindingEdge.EdgeType.Inter ? Color.white : Color.blue);
            if (edge.Type == PathFindingEdge.EdgeType.Inter)
            {
                // The four points lie 0.1 units off the destination on the diagonals, so the two
                // lines below form an X 0.2 units across that marks where an Inter edge lands.
                var p1 = dstPos;
                p1.x -= 0.1f;
                p1.z -= 0.1f;
                var p2 = dstPos;
                p2.x += 0.1f;
                p2.z += 0.1f;
                var p3 = dstPos;
                p3.x += 0.1f;
                p3.z -= 0.1f;
                var p4 = dstPos;
                p4.x -= 0.1f;
                p4.z += 0.1f;
                Debug.DrawLine(p1, p2, edge.Type != PathFindingEdge.EdgeType.Inter ? Color.white : Color.blue);
                Debug.DrawLine(p3, p4, edge.Type != PathFindingEdge.EdgeType.Inter ? Color.white : Color.blue);
            }
        }
    }
}
