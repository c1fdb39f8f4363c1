/*
 * Declares a task list row type that adds nothing to CreditTaskItemBase.
 */
using Ixberex;
using UnityEngine;
using DG.Tweening;

namespace Ixberex
{
    public class CreditAchieveItemBase : CreditTaskItemBase
    {

    }
}
