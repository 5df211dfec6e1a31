/*
 * Resolves tile matches and drives the cascade that follows. HandleMatches starts a coroutine that
 * breaks and removes the matched tiles, marking their columns in dirtyColumns. It then asks the
 * grid to refill those columns, passing MatchingSessionCallback to be called with the objects to
 * recheck. If that check finds more matches, the cycle repeats. Otherwise the combo resets,
 * turn-complete and enable-input events fire, and CurrentlyCascading goes false. Along the way it
 * raises notifications, shakes, score and chain events, and tracks the most tiles matched in ten
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StandardMatchHandler : MonoBehaviour
{
    public BoardNotification boardNotificationPrefab;

    public MatchHelper theMatchHelper;
    public BattlefieldFilter filter;

    public EventPublisher _theEventPublisher;
    public TheGrid _gridToManipulate;
    public SkillManager _theSkillManager;
    

    private GameDirectorBase _theDirector;

    public ScoreTracker _scoreTracker;

    /// <summary>
    /// Pairs of tile count and the timeSinceLevelLoad it was matched at, pruned to the last ten
    /// seconds on each add.
    /// </summary>
    private List<Tuple<int, float>> inMatchWindow = new List<Tuple<int, float>>();
    public float bestMatchesInWindow = 0;
    public bool DoStickyFriction = true;

    bool guiHandled = true;

    public bool CurrentlyCascading = false;
    /// <summary>
    /// Counts matches across one whole cascade and is reset only when a recheck finds nothing; it
    /// drives chain events and which match sound plays.
    /// </summary>
    private int matchesHandledThisCombo = 0;
    public Dictionary<int, bool> dirtyColumns =
        new Dictionary<int, bool>(new WrappedIntComparer());

    void Awake()
    {
        _theDirector = ObjectBroker.Get().GameDirector;
    }

    internal void HandleMatches(MatchSet matches, MatchSource source = MatchSource.BoardMovement)
    {
        CurrentlyCascading = true;
        StartCoroutine(DoHandleMatch(matches.attackList, matches.tileMatches, source));
    }

    private IEnumerator DoHandleMatch(
        IEnumerable<Attack> theAttacks, 
        List<Match> otherMatches,
        MatchSource source)
    {
        this.dirtyColumns.Clear();

        if (otherMatches != null)
        {
            // Waits for the whole tile-match coroutine, including its 0.15 s pause, so the refill
            // starts only after the tiles are removed.
            yield return StartCoroutine(HandleTileMatches(otherMatches, source));
        }

        _gridToManipulate.RefillColumns(dirtyColumns, MatchingSessionCallback);
        dirtyColumns.Clear();
    }


    private IEnumerator HandleTileMatches(List<Match> otherpairs, MatchSource source)
    {
        List<GridObject> tilesToDestroy = new List<GridObject>();
        
        if (otherpairs.Count >= 2)
        {
            var boardNotification =
                (BoardNotification)Instantiate(boardNotificationPrefab);
            boardNotification.InitialiseForMultiStrike(otherpairs.Count);

            if (_scoreTracker != null)
                _scoreTracker.ScoreMultiAttack(otherpairs.Count);

            _theEventPublisher.FireMultimatch(otherpairs.Count);

            if (otherpairs.Count >= 3 && source == MatchSource.ScrollTransform)
                _theEventPublisher.FireTripleStrikeByScroll();
        }

        // Biggest match found
        int longestMatch = -1;
        foreach (Match match in otherpairs)
            if (match.matchedTiles.Count > longestMatch)
                longestMatch = match.matchedTiles.Count;

        // Shake on match 4, or double match
        if (otherpairs.Count == 2 || longestMatch == 4)
        {
            // Example: matches of 3 and 4 tiles give a count of 2 and a longest of 4, so only this
            // lighter shake fires; three matches with a 4-tile one trigger both shakes.
            ObjectBroker.Get().ShakeController
                .RequestShake(Vector3.one, 2f, 0.5f, false, null);
        }

        // Shake on match 5, or triple match
        if (otherpairs.Count >= 3 || longestMatch >= 5)
        {
            ObjectBroker.Get().ShakeController
                .RequestShake(Vector3.one, 3.5f, 0.65f, false, null);

        }

        // Light sticky on successive matches
        if (DoStickyFriction)
        {
            // Applies from the second match of a cascade on, or at once for several matches or for
            // one match longer than three tiles.
            if (matchesHandledThisCombo > 0 || otherpairs.Count > 1 || longestMatch > 3)
            {
                ObjectBroker.Get().ShakeController
                .RequestStickyFriction(
                        0.001f,
                        0.15f,
                        0.15f,
                        0.2f,
                        0.1f,
                        0.1f,
                        0.1f,
                        1.6f,
                        0.15f,
                        0.02f
                        );
            }
        }

        bool matchedResource = false;
        foreach (Match m in otherpairs)
        {
            AddToMatchWindowCounter(m.matchedTiles.Count);

            _theEventPublisher.FireMatch(m.GetMatchType(), m.matchedTiles.Count);

            matchedResource = true;
            // The first tile's breaky decides for the whole match: when it is null, no tile is
            // removed and the skill manager is not called, but the match still counts toward the
            // window, combo and chain.
            var breakyComponent = m.matchedTiles[0].breaky;

            if (breakyComponent != null)
            {
                foreach (var matchtile in m.matchedTiles)
                {
                    var thisBreaky = matchtile.breaky;

                    // Make these objects break (animate and destroy)
                    thisBreaky.Break(() => { return; });

                    // Marks the column for the refill in DoHandleMatch; repeated X values just set
                    // true again.
                    dirtyColumns[matchtile.CurrentX] = true;

                    // and remove this tile from the grid
                    _gridToManipulate.RemoveTile(matchtile);
                }
                _theSkillManager.HandleMatch(m, source);
            }

            matchesHandledThisCombo++;

            // From the fifth match in one cascade on, every further match fires a chain event,
            // shows a chain notification over this match's tiles and may boost time.
            if (matchesHandledThisCombo >= 5)
            {
                _theEventPublisher.FireChain(matchesHandledThisCombo);

                var boardNotification =
                    (BoardNotification)Instantiate(boardNotificationPrefab);
                boardNotification
                .InitialiseForChain(matchesHandledThisCombo, m.matchedTiles);

                var boost = filter.ChainBoostTime();
                if (boost != 0)
                    _theDirector.BoostTime(boost, false);
            }
        }

        // Set by any match in the list, so the pause and sound happen whenever the list is not
        // empty.
        if (matchedResource)
        {
            yield return new WaitForSeconds(0.15f);

            Jukebox.Get().PlayMatchSound(matchesHandledThisCombo - 1);
        }
    }

    /// <summary>
    /// The combo count is kept between rounds, so chains can build across several refills of one
    /// cascade.
    /// </summary>
    public void MatchingSessionCallback(List<GridObject> eligibleObjects)
    {
        var matches = theMatchHelper.GetMatchesContaining(eligibleObjects);

        if (matches.attackList.Count() == 0 && matches.tileMatches.Count() == 0)
        {
            matchesHandledThisCombo = 0;

            _theEventPublisher.FireComboEnded(0,0,0);            

            _theEventPublisher.FireTurnComplete();
            _theEventPublisher.FireEnableInput();

            CurrentlyCascading = false;
        }
        else
            HandleMatches(matches, MatchSource.BoardMovement);
    }

    private void AddToMatchWindowCounter(int matchAmount)
    {
        inMatchWindow.Add(new Tuple<int, float>(
            matchAmount, Time.timeSinceLevelLoad));

        var earliestAllowedTime = Time.timeSinceLevelLoad - 10f;

        // Example: at 14 s with entries of 3 tiles at 3 s and 4 tiles at 8 s and a new 5-tile
        // match, the 3 s entry drops (cut-off 4 s), the total is 9, and 9 becomes the best if it
        // beats the old best.
        inMatchWindow = inMatchWindow
            .Where(tuple => tuple.Second >= earliestAllowedTime)
            .ToList();

        int totalMatched = 0;
        foreach (Tuple<int, float> tuple in inMatchWindow)
            totalMatched += tuple.First;
        if (totalMatched > bestMatchesInWindow)
        {
            bestMatchesInWindow = totalMatched;

            _theEventPublisher.FireBestMatchesInTenSeconds(totalMatched);
        }
    }
}
