namespace FastAStar
{
    /// <summary>
    /// Starts at 1, so the default value 0 names no formula.
    /// </summary>
    public enum HeuristicFormula
    {
        Manhattan = 1,
        /// <summary>
        /// H = max(ABS(d1 - d2), ABS(d3 - d4))
        /// </summary>
        MaxDXDY = 2,
        /// <summary>
        /// Recommended.
        /// </summary>
		DiagonalShortCut = 3,
        Euclidean = 4,
        /// <summary>
        /// Same as Euclidean, but not using square root
        /// </summary>
        EuclideanNoSQR = 5,
        Custom1 = 6
    }

    /// <summary>
    /// Each value is a separate bit, so several types fit in one int; a new member would need 64.
    /// </summary>
    public enum PathFinderNodeType
    {
        Start = 1,
        End = 2,
        Open = 4,
        Close = 8,
        Current = 16,
        Path = 32
    }

	public delegate void PathFinderDebugHandler(int fromX, int fromY, int x,int y, PathFinderNodeType type,int totalCost, int cost);
};
