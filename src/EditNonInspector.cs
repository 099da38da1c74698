using UnityEngine;

// 인스펙터 환경의 설정과 별개의 함수들 
// 게임 몬스터의 상태들을 관리하기 위한 요소들을 전역화 함
internal class EditNonInspector
{
    public MobStateConditonCollect mobStateCondition;

    // 몬스터의 현재 상태 모두를 모아주는 2칸짜리 배열 
    public bool[] mobCurState = new bool[2];

    // 상태들의 스테이트 블록정보와 선택여부를 사전화 해주는 클래스 함수 
    public void StateInitialzation(int[] _startCode, MobAllRefObjectsCollect _ref,
        SituationStateSelected[] _enums)
    {
        // The block array is sized by the selected-state enums, so each selected state gets one
        // block before the linked list fills them.
        mobStateCondition = new MobStateConditonCollect(_ref);
        mobStateCondition.mobStateBlock = new StateBlock[_enums.Length];

        // mobCurState.Length (two) is passed as the count of current states each block tracks;
        // resizing the array changes the block layout.
        MobStateLinkedlist.IntlStateBlockArrayBasedNumbersArray(mobStateCondition.mobStateBlock, _startCode, mobCurState.Length);
        EnumToDictionary.SelectedStatesInitialzation(mobStateCondition, _enums);
    }
}
