namespace NordeRix.SplitExtentions.Enums
{
    /// <summary>
    /// How split points are laid out along a wall. The commands, the point providers and the
    /// spacing calculations name one layout differently, so those names share its value; values
    /// that one switch tells apart stay distinct.
    /// </summary>
    public enum SpacingType
    {
        /// <summary>From the start, a spacing apart.</summary>
        StartWall,
        /// <summary>From the end, a spacing apart.</summary>
        EndWall,
        /// <summary>From both ends towards the middle.</summary>
        FromBoth,
        /// <summary>A split in the middle and a spacing apart from it.</summary>
        FromMiddle,
        /// <summary>A spacing-long piece in the middle and a spacing apart from it.</summary>
        InMiddle,
        InHalf,
        /// <summary>Equal pieces no longer than the maximal spacing.</summary>
        MaximalSpacing,
        AroundInserts,
        InMiddleOfInserts,
        InMiddleBetweenInserts,
        MiddleOfInsertsAndInMiddleBetweenInserts,
        /// <summary>A fixed number of equal pieces per wall.</summary>
        CountBasedOnHostLength,
        TopBoundaryProfile,
        GridElements,
        HorizontalDatumPlanes,
        ReferencePlanes,
        HorizontalPointsHorizontallyDependent,
        ByMiddleSectionAlternative,
        BySpacingInMiddleAlternative,

        SpacingFromTheStart = StartWall,
        FromStart = StartWall,
        ByLeftSide = StartWall,
        ByMaxDistanceIgnoreLastSegmentLength = StartWall,
        SpacingFromTheEnd = EndWall,
        FromEnd = EndWall,
        ByRightSide = EndWall,
        ByMaxDistanceIgnoreLikeByCount = EndWall,
        ByTwoSides = FromBoth,
        ByMaxDistanceIncludeLastSegmentLength = FromBoth,
        Interval = FromMiddle,
        ByMiddleSection = FromMiddle,
        ByCountOnLocationPointsOfColumns = FromMiddle,
        Interval2 = InMiddle,
        BySpacingInMiddle = InMiddle,
        ByCountPriority = InMiddle,
        Center = InHalf,
        ByHalfSpace = InHalf,
        ByCountOnCurveDividedSegments = InHalf,
        MaximumSpacing = MaximalSpacing,
        ByMaximalSpacing = MaximalSpacing,
        VerticallyEqual = MaximalSpacing,
        ByMaxDistanceFilter = MaximalSpacing,
        OnOpenings = AroundInserts,
        OnOpeningsCenter = InMiddleOfInserts,
        DistanceBetweenOpeningEdgesToEdges = InMiddleBetweenInserts,
        DistanceBetweenOpeningEdgesAndOpeningsMiddle = MiddleOfInsertsAndInMiddleBetweenInserts,
        FixedNumber = CountBasedOnHostLength,
        ByTotalNumberPerSelectionWalls = CountBasedOnHostLength,
        OnTopBoundary = TopBoundaryProfile,
        ByTopBoundary = HorizontalDatumPlanes,
        ByLowerBoundary = ReferencePlanes,
        SpacingHorizontalSplit = HorizontalPointsHorizontallyDependent
    }
}
