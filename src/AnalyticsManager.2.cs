public delegate void ConfigUpdateHandler(YandexAppMetricaConfig config);
