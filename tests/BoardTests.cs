/*
 * Tests the board's pooled pieces through PoolCtrl: getting, releasing and growing pools,
 * NumberCtrl building numbers out of pooled digit sprites, BlockCtrl colouring blocks from the
 * current theme and switching sorting layers, and the tap hint's timed fades. Each test boots a
 * fresh world with GameTest.Boot and then works on objects taken straight from the pool, using
 * Play only to let time pass. Pool counts are read before a step and compared after it, so every
 * count check is relative to what the boot left available.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests : GameTest
{
    static PoolCtrl Pool => PoolCtrl.Instance;

    /// <summary>
    /// Skips the block's first two children and returns the SpriteRenderers of the rest; J14 shows
    /// these remaining children are the digit objects that NumberCtrl adds, in display order.
    /// </summary>
    static SpriteRenderer[] Digits(GameObject block) => block.transform.Cast<Transform>().Skip(2).Select(t => t.GetComponent<SpriteRenderer>()).ToArray();

    [Fact]
    public void J13_PoolsGetReleaseGrowAndRejectUnknownObjects()
    {
        Boot();
        int available = Pool.GetAvaiableCount(EntityType.Digit);
        // Takes one more digit than the pool holds, so the pool must grow exactly once; the single
        // "Add To Pool: Digit" line checked next proves it, and the count then drops to 0.
        var digits = Enumerable.Range(0, available + 1).Select(i => Pool.GetObject(EntityType.Digit)).ToList();
        Assert.All(digits, d => Assert.True(d.activeSelf));
        Assert.Equal(available + 1, digits.Distinct().Count());
        Assert.Equal(1, Printed("Add To Pool: Digit"));
        Assert.Equal(0, Pool.GetAvaiableCount(EntityType.Digit));

        var parent = new GameObject("Parent");
        digits[0].transform.SetParent(parent.transform);
        new GameObject("Other").transform.SetParent(parent.transform);
        // The parent holds one pooled digit and one plain GameObject; only the digit goes back,
        // and the plain child produces no "Object Is Not In Pool" line, since the only such line
        // checked below comes from releasing the parent itself.
        ActionUtil.SafeReleaseChildInPool(parent);
        Pool.ReleaseObject(digits[1]);
        Assert.False(digits[0].activeSelf || digits[1].activeSelf);
        // Two are available again: digits[0] released through its parent, and digits[1] released
        // directly.
        Assert.Equal(2, Pool.GetAvaiableCount(EntityType.Digit));
        // The most recently released digit is the first one handed out again.
        Assert.Same(digits[1], Pool.GetObject(EntityType.Digit));

        // Coin has no pool here, so GetObject gives null rather than creating an object.
        Assert.Null(Pool.GetObject(EntityType.Coin));
        Pool.ReleaseObject(parent);
        Assert.Equal(1, Printed("Object Is Not In Pool"));
        Assert.True(parent.activeSelf);
    }

    [Fact]
    public void J14_NumbersArePooledDigitsScaledByLengthAndCentred()
    {
        Boot();
        var block = Pool.GetObject(EntityType.Block);
        var number = block.GetComponent<NumberCtrl>();
        int available = Pool.GetAvaiableCount(EntityType.Digit);
        number.SetValue("128");
        var digits = Digits(block);
        Assert.Equal(new[] { "digit1", "digit2", "digit8" }, digits.Select(d => d.sprite.name));
        // Three digits at scale 0.5 sit one scale-width apart and centred on zero: -0.5, 0, 0.5.
        Assert.Equal(new[] { -0.5f, 0, 0.5f }, digits.Select(d => d.transform.localPosition.x));
        Assert.All(digits, d => Assert.Equal(0.5f, d.transform.localScale.x));
        Assert.All(digits, d => Assert.Equal(ThemeCtrl.Instance.CurTheme.numberColor, d.color));

        number.SetValue("+25");
        Assert.Equal(new[] { "digitPlus", "digit2", "digit5" }, Digits(block).Select(d => d.sprite.name));
        // Changing the value reuses the digit objects already under the block rather than taking
        // new ones.
        Assert.Same(digits[0], Digits(block)[0]);
        number.SetValue("12345");
        // Longer numbers shrink: 3 digits give scale 0.5, 5 give 0.4 and 6 give 0.3.
        Assert.Equal(0.4f, Digits(block)[0].transform.localScale.x);
        number.SetValue("123456");
        Assert.Equal(0.3f, Digits(block)[0].transform.localScale.x);
        number.SetValue("7");
        Assert.Single(Digits(block));
        // After "7", only one digit stays taken and the surplus ones have gone back, so the pool
        // is one below its starting count.
        Assert.Equal(available - 1, Pool.GetAvaiableCount(EntityType.Digit));
        number.ClearValue();
        Assert.Empty(Digits(block));
    }

    [Fact]
    public void J15_BlocksColourByLog2AndFollowTheTheme()
    {
        Boot();
        var block = Pool.GetObject(EntityType.Block).GetComponent<BlockCtrl>();
        var idle = Pool.GetObject(EntityType.Block).GetComponent<BlockCtrl>();
        var theme = ThemeCtrl.Instance.themes;
        block.SetNumber(8);
        idle.SetNumber(8);
        Pool.ReleaseObject(idle.gameObject);
        // The value 8 selects blockColors entry 2, and 1 << 20 selects entry 10.
        Assert.Equal(theme[0].blockColors[2].blockColorAbove, block.spriteRendererAbove.color);
        Assert.Equal(theme[0].blockColors[2].blockColorBelow, block.spriteRendererBelow.color);
        Assert.Equal("blockOutline", block.spriteRendererAbove.sprite.name);
        block.SetNumber(1 << 20);
        Assert.Equal(theme[0].blockColors[10].blockColorAbove, block.spriteRendererAbove.color);

        ThemeCtrl.Instance.SetTheme(1);
        Assert.Equal(theme[1].blockColors[10].blockColorBelow, block.spriteRendererBelow.color);
        // Theme 1 swaps the upper sprite to blockShadow and lifts it to y 0.055, whereas theme 0
        // uses blockOutline.
        Assert.Equal("blockShadow", block.spriteRendererAbove.sprite.name);
        Assert.Equal(0.055f, block.spriteRendererAbove.transform.localPosition.y);
        Assert.Equal(theme[0].blockColors[2].blockColorAbove, idle.spriteRendererAbove.color);

        block.SetSortingLayerBeforeShooting();
        Assert.Equal("BulletBlockBg", block.spriteRendererBelow.sortingLayerName);
        // Before shooting, both the background and every digit move to the Bullet sorting layers;
        // after shooting they return to the Block layers.
        Assert.All(Digits(block.gameObject), d => Assert.Equal("BulletBlockDigit", d.sortingLayerName));
        block.SetSortingLayerAfterShooting();
        Assert.Equal("BlockBg", block.spriteRendererAbove.sortingLayerName);
        Assert.All(Digits(block.gameObject), d => Assert.Equal("BlockDigit", d.sortingLayerName));

        var placeholder = Pool.GetObject(EntityType.BlockPlaceholder).GetComponent<PlaceholderCtrl>();
        // A placeholder taken after SetTheme(1) is coloured from theme 1.
        Assert.Equal(theme[1].placeholderColor, placeholder.bg.color);
    }

    [Fact]
    public void J16_TapHintShowsAndStops()
    {
        Boot();
        var hint = Pool.GetObject(EntityType.TutorialHand).GetComponent<HandTapAnimCtrl>();
        hint.Show();
        // Right after Show, only the hand is visible.
        Assert.Equal((1f, 0f, 0f), (hint.hand.color.a, hint.handTap.color.a, hint.circle.color.a));
        Play("wait 0.1");
        // By 0.1 s the tapping hand has replaced the hand and the circle is partly faded; by 0.3 s
        // the plain hand is back.
        Assert.Equal((0f, 1f), (hint.hand.color.a, hint.handTap.color.a));
        Assert.InRange(hint.circle.color.a, 0.3f, 0.99f);
        Play("wait 0.2");
        Assert.Equal((1f, 0f), (hint.hand.color.a, hint.handTap.color.a));
        hint.Stop();
        Play("wait 0.5");
        // Half a second after Stop, all three images are fully transparent.
        Assert.Equal((0f, 0f, 0f), (hint.hand.color.a, hint.handTap.color.a, hint.circle.color.a));
    }
}
