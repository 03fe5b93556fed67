/*
 * Checks two components in play mode. UIDrawLine draws the revealed part of an HOPath through a
 * LineRenderer, and NavAgentControl configures and drives a NavMeshAgent. Each test builds its
 * GameObjects, changes the component's properties or calls its methods, reads the result straight
 * from LineRenderer or NavMeshAgent, and destroys the objects at the end.
 */
using System;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Path;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class LineAndNavTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so play mode is set before each one.
    /// </summary>
    public LineAndNavTests() { Application.isPlaying = true; }

    [Fact]
    public void UIDrawLineDrawsTheRevealedPartOfThePathInLocalSpace()
    {
        var parent = new GameObject("parent");
        parent.transform.localScale = new Vector3(2, 2, 2);
        var go = new GameObject("line");
        go.transform.parent = parent.transform;
        go.transform.localScale = new Vector3(2, 2, 2);
        UIDrawLine draw = go.AddComponent<UIDrawLine>();
        LineRenderer line = go.GetComponent<LineRenderer>();
        go.GetComponent<HOPath>().Points = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0) };
        try
        {
            EngineHost.RunFrame(0.1f);
            // The parent's scale is cancelled even where the line's own scale starts equal to it.
            Assert.Equal(new Vector3(0.5f, 0.5f, 1f), go.transform.localScale);
            // No positions are drawn until vertax and slideValue are set.
            Assert.Equal(0, line.numPositions);
            Assert.False(line.useWorldSpace);
            Assert.Equal(("Unlit/Transparent Colored", 3020), (line.sharedMaterial.shader.name, line.sharedMaterial.renderQueue));

            // vertax 4 splits the path into four segments, giving five positions, and slideValue 1
            // reveals all of them: x runs from 0 to 2 in steps of 0.5.
            draw.vertax = 4;
            draw.slideValue = 1;
            Assert.Equal(5, line.numPositions);
            float[] xs = Enumerable.Range(0, 5).Select(i => line.GetPosition(i).x).ToArray();
            Assert.All(xs.Zip(new[] { 0f, 0.5f, 1f, 1.5f, 2f }), p => Assert.Equal(p.Second, p.First, 2));
            Assert.All(Enumerable.Range(0, 5), i => Assert.Equal(0f, line.GetPosition(i).y, 3));

            // With ten segments of 0.2 each, a slideValue of 0.55 reveals 5.5 segments. The
            // partial one is dropped, leaving six positions that end at x 1, and a slideValue of 0
            // draws nothing.
            draw.vertax = 10;
            draw.slideValue = 0.55f;
            Assert.Equal(6, line.numPositions);
            Assert.Equal(1f, line.GetPosition(5).x, 2);
            draw.slideValue = 0;
            Assert.Equal(0, line.numPositions);

            // startColor and endWidth are passed on to the LineRenderer.
            draw.startColor = new Color(1, 0, 0, 1);
            draw.endWidth = 0.5f;
            Assert.Equal((new Color(1, 0, 0, 1), 0.5f), (line.startColor, line.endWidth));
            // The component creates a dummyGo child and an HOTween instance, and DeleteDummy
            // removes both.
            Assert.NotNull(go.transform.FindChild("dummyGo"));
            Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<HOTween>());
            draw.DeleteDummy();
            Assert.Null(go.transform.FindChild("dummyGo"));
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<HOTween>());
        }
        finally { UnityEngine.Object.DestroyImmediate(parent); }
    }

    [Fact]
    public void NavAgentControlConfiguresMovesStopsAndResumesItsAgent()
    {
        var go = new GameObject("walker");
        go.AddComponent<CapsuleCollider>().radius = 0.5f;
        NavAgentControl control = go.AddComponent<NavAgentControl>();
        NavMeshAgent agent = go.GetComponent<NavMeshAgent>();
        // The agent gets these settings when the component is added; its radius of 0.3 differs
        // from the collider's 0.5.
        Assert.Equal((2.5f, 360f, 48f, ObstacleAvoidanceType.HighQualityObstacleAvoidance), (agent.speed, agent.angularSpeed, agent.acceleration, agent.obstacleAvoidanceType));
        Assert.Equal(0.3f, agent.radius, 5);
        // desiredMagnitude is 0 before any destination is set.
        Assert.Equal(0f, control.desiredMagnitude);

        control.Stop();
        // MoveTo after Stop sets the destination and clears isStopped, and desiredMagnitude
        // matches the 2.5 speed.
        control.MoveTo(new Vector3(3, 0, 4));
        Assert.Equal((new Vector3(3, 0, 4), false), (agent.destination, agent.isStopped));
        Assert.Equal(2.5f, control.desiredMagnitude, 4);
        control.Stop();
        Assert.Equal(0f, control.desiredMagnitude);
        control.Resume();
        // SetMoveSpeed changes agent.speed, and after Resume desiredMagnitude follows it to 5.
        control.SetMoveSpeed(5);
        control.SetObstacleAvoidanceType(ObstacleAvoidanceType.LowQualityObstacleAvoidance);
        Assert.Equal((5f, ObstacleAvoidanceType.LowQualityObstacleAvoidance), (agent.speed, agent.obstacleAvoidanceType));
        Assert.Equal(5f, control.desiredMagnitude, 4);

        // With the agent disabled, MoveTo leaves the earlier destination in place.
        agent.enabled = false;
        control.MoveTo(Vector3.zero);
        Assert.Equal(new Vector3(3, 0, 4), agent.destination);
        UnityEngine.Object.DestroyImmediate(go);
    }
}
