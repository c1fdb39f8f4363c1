/*
 * Numbered ids for the credit feature: panel ids from 300000, event ids from 2000, task and
 * remote-config types, and the server error codes the client handles.
 */
namespace Ixberex
{
    /// <summary>
    /// Each member after the first counts up by one, so inserting or reordering a member shifts the
    /// ids after it; add new members at the end.
    /// </summary>
    public enum CreditUI
    {
        CreditLoginPanel = 300000,
        CreditJackpotPopPanel,
        CreditPrizeAddressPanel,
        CreditCommonPopPanel,
    }

    public enum CreditEventID
    {
        OnCreditUserInfoFetched = 2000,
        OnCreditMissionInfoFetched,
        OnCreditMissionVerified,
        OnCreditMissionDoubled,
        OnCreditMissionCompletionQueried,
        OnCreditWithdrawProgressed,
        OnCreditInviteAward,
        OnCreditInviteInfoFetched,
        OnCreditRequestTimeout,
        OnCreditPtUpdate,
        OnCreditTaskTrigger,
        OnCreditTaskChecked,
        OnCreditTaskRewardVerified,
        OnCreditDoSign,
        OnCreditSignChecked,
        OnJackPotActDone,
        CreditRefreshDrawTestDatas,
        OnCreditGetPropClosed,
        OnCreditRemoteConfFetched_Act,
        OnCreditRemoteConfFetched_CoinDamp,
        OnCreditRemoteConfFetched_Common,
        OnCreditRemoteConfFetched_InviteNeed,
        OnCreditRemoteConfFetched_Withdraw,
    }

    /// <summary>
    /// A recorder's type string is parsed into these names, so config type strings must match them.
    /// </summary>
    public enum CreditTaskType
    {
        CheckPlayTime,
        CheckMaxLvlUp,
    }

    public enum CreditRemoteConfType
    {
        Withdraw,
    }

    /// <summary>The credit server's error codes that the client handles.</summary>
    public enum CreditResponseDataCode
    {
        CODE_MISSION_DAILY_COUNT = 10001,
        CODE_MISSION_GLOBAL_COUNT = 10002,
    }
}
