/*
 * Event data for an attack command: its source, an integer modifier and the match source, set once
 * by the constructor.
 */
using System;

public class AttackCommandEventArgs : EventArgs {
    public AttackSource source;
    public int modifier;
    public MatchSource matchSource;

    public AttackCommandEventArgs(AttackSource source, int modifier, MatchSource mSource) {
        this.source = source;
        this.modifier = modifier;
        this.matchSource = mSource;
    }
}
