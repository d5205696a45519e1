/*
 * Gives each enabled ball a random tier from 0 to 6 that sets both its damage, from 5 to 35 in
 * steps of 5, and its sprite colour. This runs after the base OnEnable has already reset the
 * colour to white.
 */
using UnityEngine;
using DG.Tweening;

public class Ball_Color : Ball
{
    private SpriteRenderer renderer;

    public override void Awake()
    {
        base.Awake();
        renderer = GetComponentInChildren<SpriteRenderer>();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        ColorChange();
    }

    private void ColorChange()
    {
        // Each reroll only happens above a threshold, so results pile up at low tiers: a first
        // roll of 6 rerolled to 2 stops there, giving damage 15 and yellow.
        int rand = Random.Range(0,7);
        if(rand > 1)
            rand = Random.Range(0,7);
        if(rand > 3)
            rand = Random.Range(0,7);
        if(rand > 5)
            rand = Random.Range(0,7);
        switch (rand)
        {
            case 0:
                damage = 5;
                renderer.color = Color.red;
                break;
            case 1:
                damage = 10;
                renderer.color = new Color(1,0.5f,0,1);
                break;
            case 2:
                damage = 15;
                renderer.color = Color.yellow;
                break;
            case 3:
                damage = 20;
                renderer.color = Color.green;
                break;
            case 4:
                damage = 25;
                renderer.color = Color.cyan;
                break;
            case 5:
                damage = 30;
                renderer.color = Color.blue;
                break;
            case 6:
                damage = 35;
                renderer.color = new Color(0.5f,0,1,1);
                break;
            default:
                break;
        }
    }
}
