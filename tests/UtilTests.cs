/*
 * Exercises ActionUtil's colour, fade, move and scale helpers, UIShaker, the Basics scene,
 * MathUtil's random and geometry helpers, and SimpleJSON parsing. The animation helpers take
 * MenuCtrl.Instance as their first argument, and each check runs only after Play("wait ...") has
 * moved game time past the animation's delay plus its duration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UtilTests : GameTest
{
    [Fact]
    public void J17_ActionUtilAnimatesAndUIShakerSwings()
    {
        Boot();
        var ctrl = MenuCtrl.Instance;
        var panel = new GameObject("Panel", typeof(RectTransform), typeof(Image));
        var label = new GameObject("Label", typeof(RectTransform), typeof(Text));
        label.transform.SetParent(panel.transform, false);
        var sprite = new GameObject("Sprite", typeof(SpriteRenderer));
        // The colour and opacity set on the panel also reach its child Text, which ends up red
        // with alpha 0.5.
        ActionUtil.SetUIColor(panel, new Color(1, 0, 0));
        ActionUtil.SetUIOpacity(panel, 0.5f);
        Assert.Equal(new Color(1, 0, 0, 0.5f), label.GetComponent<Text>().color);

        bool ran = false, scaled = false, faded = false;
        ActionUtil.FadeOutUI(ctrl, panel, 0.2f, 0, false);
        var late = new GameObject("Late", typeof(RectTransform), typeof(Image));
        // This fade has a 0.2 s delay, so its alpha is still 1 after 0.1 s and reaches 0 once 0.4
        // s have passed.
        ActionUtil.FadeOutUI(ctrl, late, 0.1f, 0.2f);
        ActionUtil.MoveXUI(ctrl, panel, 50, 0.2f);
        ActionUtil.ScaleUI(ctrl, label, Vector3.one * 2, 0.1f, 2);
        ActionUtil.Scale(ctrl, sprite, Vector3.one * 3, 0.1f, () => scaled = true);
        ActionUtil.MoveGameObject(ctrl, sprite, new Vector3(4, 0), 0.1f, 0.1f);
        ActionUtil.FadeSpriteRender(ctrl, sprite.GetComponent<SpriteRenderer>(), 0.2f, 0.1f, () => faded = true);
        ActionUtil.RunAction(ctrl, 0.3f, () => ran = true);
        // Waits of 0.1 s and then 0.3 s give 0.4 s in total, which is past every end time here.
        // The longest is 0.3 s, shared by RunAction and by the 0.1 s delay plus 0.2 s fade.
        Play("wait 0.1");
        Assert.False(ran);
        Assert.Equal(1, late.GetComponent<Image>().color.a);
        Play("wait 0.3");
        Assert.True(ran && scaled && faded);
        Assert.Equal(0, panel.GetComponent<Image>().color.a);
        // Besides reaching alpha 0, the panel ends inactive once its fade finishes.
        Assert.False(panel.activeSelf);
        Assert.Equal(0, late.GetComponent<Image>().color.a);
        Assert.Equal(50, panel.GetComponent<RectTransform>().anchoredPosition.x);
        // The label ends at scale 1, not at the target of 2.
        Assert.Equal(1, label.transform.localScale.x, 3);
        Assert.Equal((3f, 4f), (sprite.transform.localScale.x, sprite.transform.position.x));
        Assert.Equal(0.2f, sprite.GetComponent<SpriteRenderer>().color.a, 4);

        // Scales to 2 and then back to 1, using 0.1 s per step, so it has finished within the 0.3
        // s wait.
        ActionUtil.ScaleGameObject(ctrl, sprite, new List<Vector3> { Vector3.one * 2, Vector3.one }, new List<float> { 0.1f, 0.1f });
        ActionUtil.FadeInOutSprite(ctrl, sprite, 0.1f);
        Play("wait 0.3");
        Assert.Equal(1f, sprite.transform.localScale.x);
        // The sprite starts this step at alpha 0.2 and is expected at 0.8 once the fade in and out
        // is done.
        Assert.Equal(0.8f, sprite.GetComponent<SpriteRenderer>().color.a, 4);

        // Adding UIShaker starts the swing by itself; its z rotation is -30 at 0.3 s and 30 at 1.2
        // s.
        var shaker = new GameObject("Shaker", typeof(UIShaker));
        Play("wait 0.3");
        Assert.Equal(-30, shaker.transform.localRotation.eulerAngles.z, 3);
        Play("wait 0.9");
        Assert.Equal(30, shaker.transform.localRotation.eulerAngles.z, 3);
    }

    [Fact]
    public void PointerOverUIAndDragThresholdByDpi()
    {
        Boot();
        Play("tap Canvas/MenuBattle/Pause");
        // The tap leaves the pointer over the pause button, but clicking a block at (500, 500)
        // does not count as being over UI.
        Assert.True(ActionUtil.IsPointerOverUIObject());
        var block = PoolCtrl.Instance.GetObject(EntityType.Block);
        block.transform.position = new Vector3(500, 500);
        Host.Click(block);
        Assert.False(ActionUtil.IsPointerOverUIObject());

        // With no DPI variable set, the threshold is 10; with a DPI of 480 it is 30.
        ActionUtil.FixDragThreshold();
        Assert.Equal(10, EventSystem.current.pixelDragThreshold);
        Environment.SetEnvironmentVariable("UNITY_SCREEN_DPI", "480");
        ActionUtil.FixDragThreshold();
        // Clears the variable before asserting, so later tests again see no DPI.
        Environment.SetEnvironmentVariable("UNITY_SCREEN_DPI", null);
        Assert.Equal(30, EventSystem.current.pixelDragThreshold);
    }

    [Fact]
    public void J18_BasicsMovesBothCubesBackAndForthForEver()
    {
        Boot();
        Play("scene Basics", "wait 0.5");
        var a = Player.Find("CubeA").transform;
        var b = Player.Find("CubeB").transform;
        // CubeA is at (-1, 1) after 0.5 s, at (-2, 2) after 1 s and back at (0, 0) after 4 s;
        // CubeB is at (-2, 0) and then (0, -2).
        Assert.Equal((-1f, 1f), (a.position.x, a.position.y), new Near());
        Play("wait 0.5");
        Assert.Equal((-2f, 2f), (a.position.x, a.position.y), new Near());
        Assert.Equal((-2f, 0f), (b.position.x, b.position.y), new Near());
        Play("wait 3");
        Assert.Equal((0f, 0f), (a.position.x, a.position.y), new Near());
        Assert.Equal((0f, -2f), (b.position.x, b.position.y), new Near());
    }

    /// <summary>
    /// Treats two points as equal when both coordinates differ by less than 0.05. Because
    /// GetHashCode is constant, nearby points that count as equal also get the same hash.
    /// </summary>
    class Near : IEqualityComparer<(float, float)>
    {
        public bool Equals((float, float) x, (float, float) y) => Math.Abs(x.Item1 - y.Item1) < 0.05f && Math.Abs(x.Item2 - y.Item2) < 0.05f;
        public int GetHashCode((float, float) obj) => 0;
    }

    [Fact]
    public void J19_ShufflesRandomPicksSteppedValuesAndSigns()
    {
        var array = new[] { 1, 2, 3, 4, 5 };
        var list = array.ToList();
        Assert.Equal(array, MathUtil.GetShuffle(array).OrderBy(x => x));
        Assert.Equal(array, MathUtil.GetShuffle(list).OrderBy(x => x));
        // Shuffling returns a new sequence and leaves the source array in its original order.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, array);
        Assert.Contains(MathUtil.GetRandomItem(list), array);
        Assert.Contains(MathUtil.GetRandomItem(array), array);
        // Taking 200 samples from 1 to 2 in steps of 0.25 should produce exactly five values, (2 -
        // 1) / 0.25 + 1, with both ends included.
        var steps = Enumerable.Range(0, 200).Select(i => MathUtil.GetRandomValue(1, 2, 0.25f)).Distinct().OrderBy(v => v);
        Assert.Equal(new[] { 1f, 1.25f, 1.5f, 1.75f, 2f }, steps);
        Assert.Equal(1, Math.Abs(MathUtil.GetRandomSign()));
        Assert.Equal((-1f, 1f), (MathUtil.GetSign(-3), MathUtil.GetSign(0.5f)));
    }

    /// <summary>
    /// Each row gives segments p1-p2 and p3-p4, whether those segments cross, and where their
    /// infinite lines meet. For example, (0,0)-(1,1) and (3,0)-(2,1) do not cross as segments, but
    /// the lines y = x and y = 3 - x meet at (1.5, 1.5). The parallel row expects false and (0, 0).
    /// </summary>
    [Theory]
    [InlineData(0, 0, 2, 2, 0, 2, 2, 0, true, 1, 1)]
    [InlineData(0, 0, 2, 0, 0, 1, 2, 1, false, 0, 0)]
    [InlineData(0, 0, 1, 1, 3, 0, 2, 1, false, 1.5f, 1.5f)]
    [InlineData(1, -1, 1, 3, 0, 0, 2, 2, true, 1, 1)]
    public void SegmentTestAndLineIntersection(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4, bool crosses, float x, float y)
    {
        Vector3 p1 = new Vector3(x1, y1), p2 = new Vector3(x2, y2), p3 = new Vector3(x3, y3), p4 = new Vector3(x4, y4);
        Assert.Equal(crosses, MathUtil.CheckLineSegmentIntersection(p1, p2, p3, p4));
        var point = MathUtil.GetLineIntersectionPoint(p1, p2, p3, p4);
        Assert.Equal((x, y), (point.x, point.y));
    }

    [Fact]
    public void J20_JsonParsesAndRejectsInvalidText()
    {
        var node = SimpleJSON.JSON.Parse("{\"name\":\"blocks\",\"scores\":[8,16,32]}");
        Assert.Equal("blocks", node["name"].Value);
        Assert.Equal(3, node["scores"].Count);
        Assert.Equal("16", node["scores"][1].Value);
        // A key that is absent gives null rather than an empty node, and truncated text such as
        // {"name": throws.
        Assert.Null(node["missing"]);
        Assert.ThrowsAny<Exception>(() => SimpleJSON.JSON.Parse("{\"name\":"));
    }
}
