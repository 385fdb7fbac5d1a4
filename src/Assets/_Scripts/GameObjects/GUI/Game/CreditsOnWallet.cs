/*
 * Shows a floating credits label. InitCredits sets the signed text, its colour and a size that
 * grows with the amount. After that, each frame moves the object down at Speed units per second
 * and fades its material from full to half alpha over TimeAlive seconds.
 */
using P8Core;
using UnityEngine;

public class CreditsOnWallet : P8Core.P8Component
{
    public TextMesh Text;
    public float TimeAlive = 0.8f;
    public float Speed = 90f;
    public Color Positive;
    public Color Negative;

    private float _totalTime;
    private Vector3 _iniScale = new Vector3(1, 1, 1);
    private float _factor = 1f;

    private Color _startColor;
    private Color _endColor;

    private Transform _cachedTransform;
    private Material _cachedMaterial;


    protected override void Start()
    {
        base.Start();
        _startColor = GetComponent<Renderer>().material.color;
        // Both colours keep the material's RGB; only alpha differs, 1 at the start and 0.5 at the
        // end.
        _endColor = GetComponent<Renderer>().material.color;
        _startColor.a = 1;
        _endColor.a = 0.5f;
    }

    private void OnEnable()
    {
        // Update relies on these caches, which are refreshed on every enable.
        _cachedTransform = transform;
        _cachedMaterial = GetComponent<Renderer>().material;
    }

    protected override void Update()
    {
        base.Update();

        _totalTime += Time.deltaTime;

        Vector3 position = _cachedTransform.position;
        position.y -= Speed * Time.deltaTime;
        _cachedTransform.position = position;

        // Color.Lerp clamps this to [0,1], so after TimeAlive the colour holds at half alpha. For
        // example, 0.4 s into 0.8 gives alpha 0.75.
        float colorFactor = _totalTime/TimeAlive;
        _cachedMaterial.color = Color.Lerp(_startColor, _endColor, colorFactor);

    }

    public void InitCredits(int credits, float newScale)
    {
        _totalTime = 0;
        // Zero falls to the else branches: the text "0" in the Negative colour.
        string creditsText = credits > 0 ? "+" + credits : credits.ToString();
        Text.color = credits > 0 ? Positive : Negative;
        Text.text = creditsText;

        //Increasing Scale:
        _factor = 1f + Mathf.Abs(credits)*0.005f;
        // For example, 100 credits gives 1.5. Any amount of 300 or more, of either sign, is capped
        // at 2.5.
        _factor = _factor > 2.5f ? 2.5f : _factor;
        transform.localScale = _iniScale*newScale*_factor;
    }

    public void mInitCredits(int credits)
    {
        InitCredits(credits, 1f);
    }
}
