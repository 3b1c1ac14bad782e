/*
 * Drives the combo popup. SetX shows a sprite and praise for multiplier x and feeds analytics and
 * achievements. SetText shows a plain line whose alpha follows AnimColor for two seconds in
 * FixedUpdate. While the object is enabled it listens to LevelGenerator's OnLoose, and
 * Deactivating hides every child and then the object itself. Awake starts with all three children
 * hidden.
 */
using UnityEngine;

public class ComboTextGuiController : MimelixMonoBehaviour
{
    public SpriteRenderer ComboSprite;

    public Sprite [] Sprites;

    public string [] Praises;

    public SpriteRenderer SpriteRenderer;

    public TextMesh Text;

    public AnimationCurve AnimColor;

    private float timer = 0;
    private bool animate = false;
    public Color color;

    private Color mColor;

    public Color TextColor;

    private void OnEnable ()
    {
        SelfAnimator.enabled = true;
        // Undone in OnDisable and in Deactivating; removing a handler that is not attached is a
        // no-op for a C# event, so doing both causes no error.
        LevelGenerator.Instance.OnLoose += Deactivating;
        // Only the timer resets here and animate keeps its value, so a fade cut off by disabling
        // restarts from the beginning of the curve.
        timer = 0;
    }

    public void SetX( int x ) 
    {
        if ( PuckController.Instance.GameMode == GameMode.LimitMoveMode )
        {
            PuckController.Instance.PlusMovesInLimitMoveMode( 1 );
        }

        // Praises and Sprites are indexed from x = 2. A combo of 2 uses element 0, so x must be at
        // least 2 and below the array length plus 2.
        GUIWrapper.Instance.ParameterPraise.Value = Praises[ x - 2 ];

        GUIWrapper.Instance.CommandPanelPraiseShow.Execute();

        ComboSprite.gameObject.SetActive( true );
        SpriteRenderer.gameObject.SetActive( true );
        Text.gameObject.SetActive( false );

        SpriteRenderer.sprite = Sprites[ x - 2 ];

        // Only a new session maximum fires the max-combo event. For example, after a 4, a later 3
        // changes nothing here.
        if ( AnaliticsController.Instance.MaxComboInGamePlaySession < x ) 
        {
            AnaliticsController.Instance.MaxComboInGamePlaySession = x;

            AnaliticsController.Instance.MaxComboEventTake();
        }

        Text.color = color;
        Text.text = "COMBO X" + x;
        
        // mColor keeps the base colour so FixedUpdate can rebuild Text.color with a changing
        // alpha.
        mColor = color;

        AnaliticsController.Instance.CombosInGamePlaySession++;
        AnaliticsController.Instance.ComboEventTake();

        AchievementsController.Instance.SetParameterCombo( x );
    }   

    public void SetText( string text )
    {
        ComboSprite.gameObject.SetActive( false );
        SpriteRenderer.gameObject.SetActive( false );
        Text.gameObject.SetActive( true );

        Text.color = TextColor;
        Text.text = text;

        mColor = TextColor;

        animate = true;
    }

    public void FixedUpdate() 
    {
        if ( animate )
        {
            // The curve is sampled from 0 up to just past 2 seconds of accumulated time, after
            // which the fade stops and the timer resets.
            timer += Time.deltaTime;

            // Only alpha follows the curve; red, green and blue come from the colour stored by
            // SetText or SetX.
            Text.color = new Color( mColor.r, mColor.g, mColor.b, AnimColor.Evaluate( timer ) );

            if ( timer > 2 )
            {
                animate = false;
                timer = 0;
            }
        }
    }

    public void OnDisable ()
    {
        LevelGenerator.Instance.OnLoose -= Deactivating;
    }

    public void Awake() 
    {
        ComboSprite.gameObject.SetActive( false );
        SpriteRenderer.gameObject.SetActive( false );
        Text.gameObject.SetActive( false );
    }

    public void Deactivating()
    {
        ComboSprite.gameObject.SetActive( false );
        SpriteRenderer.gameObject.SetActive( false );
        Text.gameObject.SetActive( false );

        LevelGenerator.Instance.OnLoose -= Deactivating;
        gameObject.SetActive( false );
    }

    private void XBonusSetting( int x )
    {
        if ( x >= 3 )
        {
            ResetProbabilityOfXBonus();

            if ( x == 3 )
            {
                GamePlayObjectsGenerator.Instance.PucksData[ 2 ].Probability = 100;
            }
            else if ( x == 4 )
            {
                GamePlayObjectsGenerator.Instance.PucksData[ 1 ].Probability = 100;
            }
            else
            {
                GamePlayObjectsGenerator.Instance.PucksData[ 0 ].Probability = 100;
            }
        }
    }

    private void ResetProbabilityOfXBonus()
    {
        GamePlayObjectsGenerator.Instance.ResetProbabilityOfXBonus();
    }
}
