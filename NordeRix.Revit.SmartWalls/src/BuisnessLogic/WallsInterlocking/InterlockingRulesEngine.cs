/*
 * Assembles and runs the wall interlocking rules. The factory finds every non-interface type in
 * its own assembly that implements IInterlockingRule and creates each one with its parameterless
 * constructor. It then injects the shared document container, config, schema provider and one
 * profile-by-vectors creator. The engine asks the rules in order and returns the first non-null
 * result.
 */
using NordeRix.Common.ChainedRules.Implementations;
using NordeRix.ElementExtentions;
using NordeRix.LoggingUtility;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallByProfileByVectorsProvider;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking.InterlockingPersistance;
using NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking.InterlockingRules;
using NordeRix.Revit.SmartWalls.Classes.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace NordeRix.Revit.SmartWalls.BuisnessLogic.WallsInterlocking;

public class WallsInterlockingChainFactory
{
    private readonly DocumentContainer _docH;
    private readonly WallEndInterlockConfiguration _config;
    private readonly InterlockingSplitSchemaProvider _interlockingSplitSchemaProvider;
    public WallsInterlockingChainFactory(DocumentContainer docH, WallEndInterlockConfiguration config, InterlockingSplitSchemaProvider interlockingSplitSchemaProvider)
    {
        _docH = docH;
        _config = config;
        _interlockingSplitSchemaProvider = interlockingSplitSchemaProvider;
    }

    public InterlockingRulesEngine Construct()
    {
        // One creator instance is handed to every rule.
        var wbpbvCreator = new WallByProfileByVectorsCreator(_docH);
        var ruleType = typeof(IInterlockingRule);
        Type[] assemblyTypes;
        try
        {
            assemblyTypes = GetType().Assembly.GetTypes();
        }
        catch (System.Reflection.ReflectionTypeLoadException e)
        {
            // Types that cannot load (the WPF views where WPF is missing) are skipped.
            assemblyTypes = e.Types.Where(t => t != null).ToArray();
        }
        // Rule order follows GetTypes, whose order .NET does not specify, and the engine stops at
        // the first rule that answers.
        var types = assemblyTypes
            .Where(p => ruleType.IsAssignableFrom(p) && !p.IsInterface);
        // Each implementing class needs a public parameterless constructor; its dependencies are
        // set through properties afterwards, so a rule's constructor cannot use them.
        var rules = types
            .Select(r => Activator.CreateInstance(r) as IInterlockingRule).ToList();

        foreach (var rule in rules)
        {
            rule.DocH = _docH;
            rule.Config = _config;
            rule.WallByProfileByVectorsCreator = wbpbvCreator;
            rule.InterlockingSchemaProvider = _interlockingSplitSchemaProvider;
        }
        return new InterlockingRulesEngine(rules);
    }

}

public class InterlockingRulesEngine
{
    /// <summary>
    /// Settable, so the rule set can be replaced after construction; it is enumerated again on each
    /// call.
    /// </summary>
    public IEnumerable<IInterlockingRule> Rules { get; set; }

    public InterlockingRulesEngine(IEnumerable<IInterlockingRule> rules)
    {
        Rules = rules;
    }

    public InterlockingRuleResult Calculate(InterlockingRuleArgs args)
    {
        // Any exception from a rule is logged and ends the run with null, the same as when no rule matched.
        try
        {
            foreach (var rule in Rules)
            {
                // A rule whose predicate holds but which returns null does not end the search; the
                // next rule is tried.
                var predicateResult = rule.Predicate(args);
                if (predicateResult)
                {
                    var result = rule.Calculate(args);
                    if (result != null)
                    {
                        return result;
                    }

                }
            }
        }
        catch (Exception e)
        {
            FileLogigng.WriteLine("Unexpected error:", e);
        }

        return null;
    }
    /// <summary>
    /// Runs the same first-answer search as Calculate but calls each matching rule's Modify;
    /// exceptions are likewise logged and give null.
    /// </summary>
    public InterlockingRuleResult Modify(InterlockingRuleArgs args)
    {
        try
        {
            foreach (var rule in Rules)
            {
                var predicateResult = rule.Predicate(args);

                if (predicateResult)
                {
                    var result = rule.Modify(args);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }
        }
        catch (Exception e)
        {
            FileLogigng.WriteLine("Unexpected error:", e);
        }

        return null;
    }
}
