/*
 * Builds small markup scenes in-process with Build, runs framework expressions through Execute and
 * reads parameters back from the scene last built, one rule per case. Culture-dependent cases swap
 * CurrentCulture and restore it in finally. Storage cases give Build a fresh data folder from
 * PlayerProcess, so building again on that folder plays the next run.
 */
using System.Globalization;
using UnityEngine;
using Xunit;
using static InProcess;

/// <summary>
/// Rules of the markup framework that the jobs rest on: tokens, typed values, change events,
/// clamping, the interpreter's classification order, Ut.Math, wrong arguments and typed storage.
/// </summary>
public class FrameworkRuleTests
{
    private static object ValueOf(string name)
    {
        return TemplateRoot.Instance.FindTemplate<IParameter>(name).Value;
    }

    private static void AssertTyped(object expected, object actual)
    {
        Assert.Equal(expected, actual);
        Assert.Equal(expected.GetType(), actual.GetType());
    }

    [Fact]
    public void Separate_KeepsSeparatorsAndSpaces_WithoutEmptyPieces()
    {
        // The dot is no separator, so dotted names stay whole. Each separator is a piece of its
        // own, the space before 7 is kept, and ')' followed by ';' leaves no empty piece between
        // them.
        var pieces = "Ut.Parameter.Set('P', 7);Cmd()".Separate("{", "(", "[", "}", ")", "]", ",", ";", "'");
        Assert.Equal(new[] { "Ut.Parameter.Set", "(", "'", "P", "'", ",", " 7", ")", ";", "Cmd", "(", ")" }, pieces);
    }

    /// <summary>
    /// Spaces and case don't matter for booleans, 2147483648 exceeds int.MaxValue and so becomes
    /// long, and an exponent such as '1e5' is not read as a number.
    /// </summary>
    [Theory]
    [InlineData(" TRUE ", true)]
    [InlineData(" -7", -7)]
    [InlineData("2147483648", 2147483648L)]
    [InlineData("1.0", 1f)]
    [InlineData(".5", 0.5f)]
    [InlineData("1e5", "1e5")]
    [InlineData("0,5", "0,5")]
    public void ParameterParse_TypesTextInvariantly(string text, object expected)
    {
        // Under de-DE the comma is the decimal separator, so '1.0' giving 1f and '0,5' staying
        // text show that parsing ignores the current culture.
        var saved = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { AssertTyped(expected, Parameter.Parse(text)); }
        finally { CultureInfo.CurrentCulture = saved; }
    }

    /// <summary>
    /// The integer view truncates toward zero (-2.7 gives -2, '2.9' gives 2). The text 'True' is
    /// true as a boolean but 0 as a number, and null reads as empty text and zeros.
    /// </summary>
    [Theory]
    [InlineData(-2.7f, "-2.7", -2, -2.7f, true)]
    [InlineData("2.9", "2.9", 2, 2.9f, false)]
    [InlineData("True", "True", 0, 0f, true)]
    [InlineData(true, "True", 1, 1f, true)]
    [InlineData(null, "", 0, 0f, false)]
    public void ParameterBase_ConvertsValues(object value, string text, int integer, float number, bool boolean)
    {
        var parameter = new ParameterBase("Convert", value);
        Assert.Equal(text, parameter.ValueAsString);
        Assert.Equal(integer, parameter.ValueAsInteger);
        Assert.Equal(number, parameter.ValueAsFloat);
        Assert.Equal(boolean, parameter.ValueAsBoolean);
    }

    [Fact]
    public void ParameterBase_RaisesOnChangeOncePerRealChange()
    {
        var parameter = new ParameterBase("Changes");
        int count = 0;
        parameter.OnChange += p => count++;
        // Starting from null, the value changes four times: to 1, to 1.0f (same number, other
        // type), to '1' and to null. Each repeat of the same value in the same type raises
        // nothing.
        foreach (var value in new object[] { 1, 1, 1.0f, "1", "1", null, null }) { parameter.Value = value; }
        Assert.Equal(4, count);
    }

    /// <summary>
    /// 8 + 3 = 11 is clamped to 9 and stays int despite max 9.7. The markup's own 100, above max
    /// 10, is kept, since only later sets are clamped. 2147483648, a long, is not clamped.
    /// </summary>
    [Theory]
    [InlineData("value='8' max='9.7'", "Ut.Math('ClampP+=3')", 9)]
    [InlineData("value='6' min='0'", "Ut.Parameter.Set('ClampP',-5)", 0)]
    [InlineData("value='1.0' min='0.5' max='2.5'", "Ut.Parameter.Set('ClampP',3.5)", 2.5f)]
    [InlineData("value='100' max='10'", null, 100)]
    [InlineData("value='1' max='10'", "Ut.Parameter.Set('ClampP',2147483648)", 2147483648L)]
    public void UtParameter_ClampsLaterIntAndFloatValues(string attributes, string expression, object expected)
    {
        Build("<Ut.Parameter name='ClampP' " + attributes + "/>");
        if (expression != null) { Execute(expression); }
        AssertTyped(expected, ValueOf("ClampP"));
    }

    /// <summary>
    /// An unquoted parameter name gives that parameter's value (ClsTwo as int 2), while quoted it
    /// stays text. Inside quotes, (name) and {name} are replaced by values and separators stay
    /// text. Unquoted text that names no parameter stays a string.
    /// </summary>
    [Theory]
    [InlineData("true", true)]
    [InlineData("007", 7)]
    [InlineData("1.50", 1.5f)]
    [InlineData("ClsTwo", 2)]
    [InlineData("'ClsTwo'", "ClsTwo")]
    [InlineData("(ClsTwo,3)", 2)]
    [InlineData("'v=(ClsTwo) w={ClsF}'", "v=2 w=1.5")]
    [InlineData("'a,b;c'", "a,b;c")]
    [InlineData("hello world", "hello world")]
    public void Interpreter_ClassifiesArguments(string argument, object expected)
    {
        Build("<Ut.Parameter name='ClsS' value='x'/><Ut.Parameter name='ClsTwo' value='2'/><Ut.Parameter name='ClsF' value='1.5'/>");
        Execute("Ut.Parameter.Set('ClsS'," + argument + ")");
        AssertTyped(expected, ValueOf("ClsS"));
    }

    [Fact]
    public void Interpreter_FindsCommandsInAnyCase_AndTheParametersOfTheSceneItParses()
    {
        Build("<Ut.Parameter name='CaseS' value='x'/><Ut.Parameter name='CaseV' value='1'/>");
        Execute("ut.parameter.SET('CaseS',CaseV)");
        AssertTyped(1, ValueOf("CaseS"));
        // A new scene with its own parameters of the same names.
        Build("<Ut.Parameter name='CaseS' value='x'/><Ut.Parameter name='CaseV' value='2'/>");
        // The same text after a rebuild reads CaseV from the new scene, giving 2 rather than 1.
        // The first call shows that command names match in any case.
        Execute("Ut.Parameter.Set('CaseS',CaseV)");
        AssertTyped(2, ValueOf("CaseS"));
    }

    [Fact]
    public void Route_SetAndRun_TheRouteNamedOnEachCall()
    {
        var root = Build("<Ut.Storage name='RtBox' type='Prefs'/><Ut.Parameter name='RtHit' value='none'/><Ut.Parameter name='RtName' value='RtA'/>" +
                         "<Route name='RtA' storage='RtBox' one=\"Ut.Parameter.Set('RtHit','A1')\" two=\"Ut.Parameter.Set('RtHit','A2')\"/>" +
                         "<Route name='RtB' storage='RtBox' one=\"Ut.Parameter.Set('RtHit','B1')\" two=\"Ut.Parameter.Set('RtHit','B2')\"/>");
        // Both expressions are created once and executed for each route. A2 and then B2 show that
        // RtName is read on every Execute, and that Set picks the route's 'two' attribute, which
        // Run then executes.
        var set = Expression.Create(root, "Route.Set(RtName,two)");
        var run = Expression.Create(root, "Route.Run(RtName)");
        foreach (var route in new[] { "A", "B" })
        {
            Execute("Ut.Parameter.Set('RtName','Rt" + route + "')");
            set.Execute();
            run.Execute();
            Assert.Equal(route + "2", ValueOf("RtHit"));
        }
    }

    /// <summary>
    /// Start values: MathScore 10, MathTwo 2, MathF 1.5, MathStr 'abc'. 2 / 1.5 in the int target
    /// gives 1. 'abc' adds nothing, so MathStr + MathTwo gives 2, and += on the text leaves it as
    /// it is.
    /// </summary>
    [Theory]
    [InlineData("MathScore++", "MathScore", 11)]
    [InlineData("MathScore-=3", "MathScore", 7)]
    [InlineData("MathF*=MathTwo", "MathF", 3f)]
    [InlineData("MathScore=MathTwo/MathF", "MathScore", 1)]
    [InlineData("MathScore=MathStr+MathTwo", "MathScore", 2)]
    [InlineData("MathStr+=1", "MathStr", "abc")]
    public void UtMath_AppliesOperatorsByType(string expression, string target, object expected)
    {
        Build("<Ut.Parameter name='MathScore' value='10'/><Ut.Parameter name='MathTwo' value='2'/>"
            + "<Ut.Parameter name='MathF' value='1.5'/><Ut.Parameter name='MathStr' value='abc'/>");
        Execute("Ut.Math('" + expression + "')");
        AssertTyped(expected, ValueOf(target));
    }

    [Theory]
    [InlineData("Ut.Math('ErrScore++','x')", "[Error] ExpressionCommandUtMath - 'Root' has incorrect parameters")]
    [InlineData("Ut.Math('ErrScore=5')", "[Error] ExpressionCommandUtMath - 'Root' expression contains errors: ErrScore=5")]
    [InlineData("Ut.Parameter.Set('ErrS')", "[Error] ExpressionCommandUtParameterSet 'Root' has incorrect parameters.")]
    [InlineData("Ut.Parameter.Set(ErrS,1)", "[Error] ExpressionCommandUtParameterSet 'Root' can't find parameter: 8")]
    [InlineData("Ut.Notify(ErrNone)", "[Error] ExpressionCommandUtNotify 'Root' can't find notifier: ErrNone")]
    public void Commands_LogWrongArgumentsAndChangeNothing(string expression, string error)
    {
        Build("<Ut.Parameter name='ErrScore' value='10'/><Ut.Parameter name='ErrS' value='8'/>");
        // Execute returns the run's log. Unquoted, ErrS is classified as its value 8, hence the
        // search for a parameter named 8.
        Assert.Contains(error, Execute(expression));
        AssertTyped(10, ValueOf("ErrScore"));
        AssertTyped(8, ValueOf("ErrS"));
    }

    [Theory]
    [InlineData(1, "1")]
    [InlineData(1f, "1.0")]
    [InlineData(-0.25f, "-0.25")]
    [InlineData(1e20f, "1.0E+20")]
    public void StoragePrefs_KeepsTheTypeThroughPlayerPrefs(object value, string text)
    {
        Application.persistentDataPath = PlayerProcess.NewDataDir();
        var storage = new GameObject("PrefsTyped").AddComponent<StoragePrefs>();
        storage.SetValue("Typed", value);
        // Floats keep a decimal point ('1.0', '1.0E+20') and ints have none, so GetValue can give
        // back the type stored. Keys get the 'Storage.' prefix.
        Assert.Equal(text, PlayerPrefs.GetString("Storage.Typed"));
        AssertTyped(value, storage.GetValue("Typed"));
    }

    [Fact]
    public void UtParameter_StoresOnlyChanges_AndTheStoredValueWinsNextRun()
    {
        var dir = PlayerProcess.NewDataDir();
        const string markup = "<Ut.Storage name='StoreBox' type='Prefs'/><Ut.Parameter name='StoreKept' value='3' storage='StoreBox'/>";
        Build(markup, dir);
        Assert.False(PlayerPrefs.HasKey("Storage.StoreKept"));
        Execute("Ut.Parameter.Set('StoreKept',4)");
        Assert.Equal("4", PlayerPrefs.GetString("Storage.StoreKept"));
        // When the markup is built again on the same folder, the stored 4 replaces the markup's 3.
        Build(markup, dir);
        AssertTyped(4, ValueOf("StoreKept"));
    }

    [Fact]
    public void UtTimer_ReadsItsStoredTimeInvariantly()
    {
        // Due on 13 January 2100, which read day-first is no date.
        var dir = PlayerProcess.DataWithPrefs(("Storage.Timer.TimeBox.Time", new System.DateTime(2100, 1, 13).ToString(CultureInfo.InvariantCulture)));
        var saved = CultureInfo.CurrentCulture;
        // en-GB reads dates day-first, so a culture-dependent read would fail on month 13.
        CultureInfo.CurrentCulture = new CultureInfo("en-GB");
        try
        {
            Build("<Ut.Storage name='TimeStore' type='Prefs'/><Ut.Parameter name='TimeRuns' value='0'/>" +
                  "<Ut.Timer name='TimeBox' storage='TimeStore' start='00:00:00' period='00:01:00' reset='1.00:00:00'>" +
                  "<Ut.Timer.Action name='TimeRun' action='Ut.Math(TimeRuns++)'/></Ut.Timer>", dir);
            Execute("Ut.Timer.Run(TimeBox)");
            // Read invariantly, the stored due time lies in 2100, so the action is not yet due and
            // TimeRuns stays 0.
            AssertTyped(0, ValueOf("TimeRuns"));
        }
        finally { CultureInfo.CurrentCulture = saved; }
    }
}
