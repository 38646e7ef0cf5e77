/*
 * Moves and shrinks UI elements by the factor UIScaler.ScaleAmount, and applies it once on start
 * unless ads are removed. Start waits 0.2 seconds, then records each element's anchored position.
 * Scale always offsets from those recorded positions, so repeated calls through Refresh do not add
 * up. Scale must not run before Start has recorded them.
 */
using UnityEngine;
using System.Collections;

public class CommonUIScaler : MonoBehaviour
{
    public RectTransform[] scaleTransforms;
    public RectTransform[] moveTransforms;

    private Vector2[] defaultPositions;
    private Vector2[] contentDefaultPositions;

    /// <summary>
    /// Both position arrays are filled before the first Scale call reads them by index.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds( 0.2f );

        defaultPositions = new Vector2[moveTransforms.Length];
        for ( int i = 0; i < defaultPositions.Length; i++ )
        {
            defaultPositions[i] = moveTransforms[i].anchoredPosition;
        }

        contentDefaultPositions = new Vector2[scaleTransforms.Length];
        for ( int i = 0; i < contentDefaultPositions.Length; i++ )
        {
            contentDefaultPositions[i] = scaleTransforms[i].anchoredPosition;
        }

        if ( !MainStatic.instance.IsAdsRemoved )
            Scale( UIScaler.ScaleAmount );
    }

    public void Scale( float scaleAmount )
    {
        // move the content down
        float offsetAmount = ( 1f - scaleAmount ) * Screen.height;

        for ( int i = 0; i < moveTransforms.Length; i++ )
        {
            moveTransforms[i].anchoredPosition = defaultPositions[i] + new Vector2( 0, offsetAmount );
        }
        
        // Scaled elements get half that offset, 50 in the example.
        offsetAmount /= 2f;

        // scale to size
        for ( int i = 0; i < scaleTransforms.Length; i++ )
        {
            int xNegative = 1;
            int yNegative = 1;
            // A negative axis scale keeps its sign, so mirrored elements stay mirrored, while z is
            // reset to 1.
            if(scaleTransforms[i].localScale.x < 0 )
            {
                xNegative = -1;
            }

            if( scaleTransforms[i].localScale.y < 0 )
            {
                yNegative = -1;
            }

            scaleTransforms[i].localScale = new Vector3( scaleAmount * xNegative, scaleAmount * yNegative, 1 );
            scaleTransforms[i].anchoredPosition = contentDefaultPositions[i] + new Vector2( 0, offsetAmount );
        }
    }

    public void Refresh()
    {
        Scale( UIScaler.ScaleAmount );
    }
}
