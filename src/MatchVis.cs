/*
 * Draws one match as a chain of pooled sprites: a one-faced cap at each end, a two-faced piece at
 * every inner point, and an InBetweenVis joining each pair of neighbours. matchPoints and
 * direction must be set before init, which builds the chain and sets its alpha. UpdatePositions
 * then moves the pieces to new points and recomputes the fade, and Recycle hands every piece back
 * to the pool. The fade depends on how far apart the points are spread.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatchVis:MonoBehaviour {
    public List<tk2dSprite> middleTwoFaces = new List<tk2dSprite>();
    public List<InBetweenVis> myInbetweens = new List<InBetweenVis>();
    public List<Vector3> matchPoints;
    public ScrollDirection direction;

    public tk2dSprite firstClosedFace;
    public tk2dSprite secondClosedFace;

    public InBetweenVis inbetweenPrefab;
    public InBetweenVis horizontalInbetweenPrefab;
    
    /// <summary>
    /// Shared by every instance. UpdatePositions adds them to each piece's x and y, but init does
    /// not.
    /// </summary>
    static public float xNudge = 0;
    static public float yNudge = 0;

    public void init()
    {
        CreateBaseTiles();
        UpdateAlpha();
    }

    private void CreateBaseTiles()
    {
        var firstPosition = matchPoints[0];
        var lastPosition = matchPoints[matchPoints.Count - 1];

        // The object sits halfway between the two end points at Z -1.5. With points at (0,0) and
        // (0,4) it sits at (0,2,-1.5).
        var centerMatchPosition = (firstPosition + lastPosition) / 2;
        transform.position = new Vector3(centerMatchPosition.x, centerMatchPosition.y, -1.5f);
        firstClosedFace = ObjectPool.Get().GetOneFace();
        firstClosedFace.transform.position = firstPosition;
        // Z is set to zero locally after parenting, so the caps sit on this object's Z plane of
        // -1.5.
        firstClosedFace.transform.parent = transform;
        firstClosedFace.transform.localPosition =  firstClosedFace.transform.localPosition.SetZ( 0);

        secondClosedFace = ObjectPool.Get().GetOneFace();
        secondClosedFace.transform.position = lastPosition;
        secondClosedFace.transform.parent = transform;
        secondClosedFace.transform.localPosition = secondClosedFace.transform.localPosition.SetZ(0);

        // parentTileVis trails one piece behind, so each InBetweenVis links the previous piece to
        // the new one. With n points the loop adds n-2 middle pieces and n-2 links, and the link
        // after the loop brings the total to n-1.
        var parentTileVis = firstClosedFace;
        for (int i = 1; i < matchPoints.Count - 1; i++)
        {
            var point = matchPoints[i];

            var newMatchPart = ObjectPool.Get().GetTwoFace();
            newMatchPart.transform.position = point;
            newMatchPart.transform.parent = transform;
            newMatchPart.transform.localPosition = newMatchPart.transform.localPosition.SetZ( 0);
            middleTwoFaces.Add(newMatchPart);

            InBetweenVis spriteBetweenParent;

            if (direction == ScrollDirection.Horizontal)
            {
                // Two-faced pieces are turned 90 degrees for horizontal matches. The link type is
                // also chosen by direction, and Recycle relies on that choice to return each link
                // to the right pool.
                newMatchPart.transform.rotation = Quaternion.Euler(0,0,90);
                spriteBetweenParent = ObjectPool.Get().GetHorizontalInbetweenVis(); 
            }
            else
            {
                spriteBetweenParent = ObjectPool.Get().GetVerticalInbetweenVis(); 
            }
            myInbetweens.Add(spriteBetweenParent);
            spriteBetweenParent.transform.parent = transform;
            spriteBetweenParent.transform.position = transform.position;
            spriteBetweenParent.firstSprite = parentTileVis;
            spriteBetweenParent.IsHorizontal = direction == ScrollDirection.Horizontal;


            parentTileVis = newMatchPart;
            spriteBetweenParent.secondSprite = newMatchPart;
            spriteBetweenParent.Init();
        }

        InBetweenVis lastInbetweenVis;
        if (direction == ScrollDirection.Horizontal)
        {
            lastInbetweenVis = ObjectPool.Get().GetHorizontalInbetweenVis();
        }
        else
        {
            lastInbetweenVis = ObjectPool.Get().GetVerticalInbetweenVis();
        }
        lastInbetweenVis.transform.parent = transform;
        lastInbetweenVis.transform.position = transform.position;
        lastInbetweenVis.IsHorizontal = direction == ScrollDirection.Horizontal;
        lastInbetweenVis.firstSprite = parentTileVis;
        lastInbetweenVis.secondSprite = secondClosedFace;
        lastInbetweenVis.Init();
        myInbetweens.Add(lastInbetweenVis);

        OrientCaps();

    }

    private void OrientCaps()
    {
        // Vertical: the lower cap is turned 180 degrees and the upper cap is left unrotated; if
        // both have equal y, the first cap is turned. Horizontal: the left cap gets 90 degrees and
        // the right cap -90. World positions are compared. This runs only from init, so
        // UpdatePositions does not turn the caps again if the ends swap.
        if (direction == ScrollDirection.Vertical)
        {
            if (firstClosedFace.transform.position.y > secondClosedFace.transform.position.y)
            {
                secondClosedFace.transform.rotation = Quaternion.Euler(0, 0, 180);
            }
            else
            {
                firstClosedFace.transform.rotation = Quaternion.Euler(0, 0, 180);
            }
        }
        else 
        {
            if (firstClosedFace.transform.position.x > secondClosedFace.transform.position.x)
            {
                firstClosedFace.transform.rotation = Quaternion.Euler(0, 0, -90);
                secondClosedFace.transform.rotation = Quaternion.Euler(0, 0, 90);
            }
            else
            {
                firstClosedFace.transform.rotation = Quaternion.Euler(0, 0, 90);
                secondClosedFace.transform.rotation = Quaternion.Euler(0, 0, -90);
            }
        }

    }
    
    public void UpdatePositions(List<Vector3> newMatchPoints)
    {
        // Expects as many points as init had. The middle pieces take points 1 to Count-2 by index,
        // and every piece is placed at this object's Z.
        matchPoints = newMatchPoints;
        var startPos = matchPoints[0];
        var endPos = matchPoints[matchPoints.Count-1];

        firstClosedFace.transform.position = new Vector3(startPos.x+xNudge, startPos.y+yNudge, transform.position.z);
        secondClosedFace.transform.position = new Vector3(endPos.x+xNudge, endPos.y+yNudge, transform.position.z);

        for (int i = 0; i < middleTwoFaces.Count; i++)
        {
            middleTwoFaces[i].transform.position = new Vector3(matchPoints[i + 1].x+xNudge, matchPoints[i + 1].y+yNudge,
                transform.position.z);
        }

        UpdateAlpha();
    }

    private void UpdateAlpha()
    {
        var newColor = new Color(1,1,1,CalculateVisAlpha());
        firstClosedFace.color = newColor;
        secondClosedFace.color = newColor;
        foreach (var mtp in middleTwoFaces)
        {
            mtp.color = newColor;
        }

        foreach (var item in myInbetweens)
        {
            item.SetAlpha(CalculateVisAlpha());
        }
    }

    public float CalculateVisAlpha()
    {
        // Alpha comes from the spread of the points, Helpers.Highest minus Helpers.Lowest, with
        // the flag false for vertical matches and true for horizontal ones. A spread above 7 gives
        // 0; otherwise Mathfx.Hermite(1, 0, spread / 7) eases from 1 at no spread to 0 at 7.
        if (direction == ScrollDirection.Vertical)
        {

            var matchBottom = Helpers.Lowest(matchPoints, false);
            var matchTop = Helpers.Highest(matchPoints, false);

            var middleLen = matchTop - matchBottom;
            if (middleLen > 7) //how many tiles do we go away before it's not "potential"?
            {
                return 0f;
            }

            return Mathfx.Hermite(1f, 0f, middleLen / 7);
        }
        var matchLeft = Helpers.Lowest(matchPoints, true);
        var matchRight = Helpers.Highest(matchPoints, true);

        var middleLeng = matchRight - matchLeft;
        if (middleLeng > 7) //how many tiles do we go away before it's not "potential"?
        {
            return 0f;
        }

        return Mathfx.Hermite(1f, 0f, middleLeng / 7);
    }

    internal void Recycle()
    {
        // Pieces go back to the pools they came from, so direction must be the one that was used
        // in init. The match object itself is then destroyed, not pooled.
        var pool = ObjectPool.Get();

        if (direction == ScrollDirection.Horizontal)
        {
            foreach (var item in myInbetweens)
            {
                pool.ReturnHorizontalInbetweenVis(item);
            }

        }
        else
        {
            foreach (var item in myInbetweens)
            {
                pool.ReturnVerticalInbetweenVis(item);
            }
        }

        foreach (var item in middleTwoFaces)
        {
            pool.ReturnTwoFace(item);
        }
        pool.ReturnOneFace(firstClosedFace);
        pool.ReturnOneFace(secondClosedFace);
        Destroy(gameObject);
    }
}
