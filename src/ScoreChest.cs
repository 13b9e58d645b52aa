/*
 * Plain data: a chest id, its required score and a reward list that starts out empty.
 */
using System.Collections.Generic;

// 积分宝箱: 目标积分与奖励
public class ScoreChest
{
    public int id;
    public int score;
    public List<Cost> rewards = new List<Cost>();
}
