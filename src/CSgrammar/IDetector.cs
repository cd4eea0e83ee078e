/*
 * Declares the contract for a detector: match reports whether one semi-expression fits its
 * pattern.
 */
using CSsemi;

namespace CSgrammar
{
  internal interface IDetector
  {
      bool match(CSemiExp se);
  }
}
