namespace jalteTec.Entity
{
    /// <summary>
    /// One vehicle dispatch request as received from the service; every field, including dates and
    /// times, stays a string and is printed as given.
    /// </summary>
    public class RequestNote
    {
        /// <summary>
        /// 出车申请单号
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 起点
        /// </summary>
        public string strdress { get; set; }
        /// <summary>
        /// 终点
        /// </summary>
        public string enddress { get; set; }
        /// <summary>
        /// 申请人
        /// </summary>
        public string appmen { get; set; }
        /// <summary>
        /// 申请人电话
        /// </summary>
        public string appmphone { get; set; }
        /// <summary>
        /// 申请日期
        /// </summary>
        public string create_time { get; set; }
        /// <summary>
        /// 所属单位
        /// </summary>
        public string dept { get; set; }
        /// <summary>
        /// 使用车辆
        /// </summary>
        public string usecarcp { get; set; }
        /// <summary>
        /// 车辆编号
        /// </summary>
        public string appcarnum { get; set; }
        /// <summary>
        /// 出车事由
        /// </summary>
        public string order { get; set;}
        /// <summary>
        /// 用车时间
        /// </summary>
        public string take_car_time { get; set; }
        /// <summary>
        /// 回车时间
        /// </summary>
        public string return_car_time { get; set; }
        /// <summary>
        /// 同行人
        /// </summary>
        public string ridemen { get; set; }
    }
}
