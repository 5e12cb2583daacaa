/*
 * Declares the ZalveRelResource class, which has no members or behavior of its own.
 */
namespace Zalvotia.Ics.ZalveRel.Localization;

public class ZalveRelResource;
